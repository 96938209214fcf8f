/*
 * Drives one enemy. Each frame it measures the distance to the player and handles death once
 * health drops to zero. It then either walks toward Target or, when the player is within Range or
 * the enemy is Spotted, turns to face the player and starts a firing loop. Damage comes in through
 * ReceiveDamage, and ResetTrigger later clears the hit flags and marks the enemy Spotted. On level
 * 6 enemies run to a Destination trigger instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public GameObject Player;
    private Transform Player_T;
    public GameObject MuzzleFlash;
    public Transform MuzzleParent;
    public AudioClip ShootSound;
    public float Distance;

    public float Health;
    public float Damage;
    public float Range;
    private Animator Animator;
    public Animator BloodHit;
    private TPSA_PlayerController Player_Health;

    public bool isWalking;
    public Transform Target; 

    //Bools
    private bool isDead;
    private bool Spotted;
    private bool walkHit;
    private bool isShooting;


    private void Awake()
    {
        // Player must be assigned in the inspector, because Update reads the transform cached here
        // every frame.
        Player_Health = Player.GetComponent<TPSA_PlayerController>();
        Player_T = Player.transform;
        Animator = gameObject.GetComponent<Animator>();
    }
    void Start()
    {
        if(isWalking){

            if(GameManager.Instance.CurrentLevel == 6){
                Animator.SetBool("isRunning", true);
            } else {
                Animator.SetBool("isWalk", true);
            }
        }
        
    }
    void Update()
    {
        
       Distance = Vector3.Distance(Player_T.position, transform.position); 

       // The isDead check makes this block run once. Destroying this component stops Update from
       // running in later frames.
       if(Health <= 0 && !isDead)
       {
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
        Animator.SetTrigger("isDead");
        isDead = true;
        GameManager.Instance.Objectives--;
        GameManager.Instance.CurrentObjective++;

        gameObject.GetComponent<TrackedObject>().DoNotTrackObject();
        BloodHit.SetBool("Hit", false);
        Destroy(this);
       }

       // Outside level 6, walkHit is cleared every frame, so a hit only stops an enemy from facing
       // Target on level 6.
       if(GameManager.Instance.CurrentLevel != 6){
        walkHit = false;
       }

       if(isWalking && !walkHit){
        Debug.Log("False");
        transform.LookAt(Target.position);
       }

       if(!isDead){

        // Spotted keeps the enemy engaged beyond Range. For example, with Range 20 and Distance
        // 30, an alerted enemy still attacks.
        if(Distance > Range && !Spotted)
        {
            Animator.SetBool("inRange", false);

        } else {

            // On level 6 this branch does nothing, so those enemies never turn toward the player
            // or shoot.
            if (GameManager.Instance.CurrentLevel != 6)
            {

                Debug.Log("Chalo");
                transform.LookAt(Player_T.position);

            Animator.SetBool("inRange", true);

            // isShooting is set when GenerateMuzzle starts and is never cleared here, so each
            // enemy starts both coroutines at most once.
            if(!isShooting)
            {

                StartCoroutine(GenerateMuzzle());

                StartCoroutine(AwareEnemies());
            }
            }
        }
       }
    }

    private void OnTriggerEnter(Collider col)
    {
        // On level 6, reaching the Destination freezes the body and sets GameStatus to "Loose".
        if(col.gameObject.tag == "Destination")
        {
            isWalking = false;
            Animator.SetBool("isWalk", false);
            Animator.SetBool("isRunning", false);
            if(GameManager.Instance.CurrentLevel == 6){
                gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                GameManager.Instance.GameStatus = "Loose";
                Debug.Log("Pohacnh gya");
            }
        }
    }

    /// <summary>
    /// Only Health is reduced here. Death is handled in the next Update once Health is at or below
    /// zero.
    /// </summary>
    public void ReceiveDamage(TPSA_Damage dmg)
    {
        if(isWalking)
        {
            walkHit = true;
            Animator.SetBool("isWalkHit", true);
            StartCoroutine(ResetTrigger());
        }
        else
        {
            Animator.SetBool("isHit", true);
        }

        Health -= dmg.Damage;
        StartCoroutine(ResetTrigger());
    }

    IEnumerator GenerateMuzzle()
    {
        isShooting = true;

        while(isShooting && !isDead)
        {
            Instantiate(MuzzleFlash, MuzzleParent.position, MuzzleParent.rotation);

            TPSA_Utils.PlaySoundAtPosition(ShootSound, MuzzleParent.position, 0.5f, MuzzleParent, 0f);

            // Distance is refreshed by Update, so an enemy alerted from far away keeps firing but
            // deals no damage until it is within Range.
            if(Distance <= Range)
            {
                BloodHit.SetBool("Hit", true);
                DamagePlayer();
            }
            yield return new WaitForSeconds(1f);
            BloodHit.SetBool("Hit", false);
        }


    }

    /// <summary>
    /// After half a second, every Enemy-tagged object with an EnemyAI is marked Spotted, so they
    /// all engage regardless of distance.
    /// </summary>
    IEnumerator AwareEnemies()
    {
        yield return new WaitForSeconds(0.5f);
            var Enemies = GameObject.FindGameObjectsWithTag("Enemy");

            foreach (var x in Enemies)
            {
                var ai = x.GetComponent<EnemyAI>();
                if (ai != null)
                {
                    ai.Spotted = true;
                }
            }
    }

    void DamagePlayer()
    {
        TPSA_Damage dmg = new TPSA_Damage();
        dmg.hit = new RaycastHit();
        dmg.collider = Player.GetComponent<Collider>();
        dmg.ray = new Ray(gameObject.transform.position, gameObject.transform.forward);
        dmg.Damage = Damage;
        dmg.Power = 0;

        // DontRequireReceiver avoids an error when nothing on the player or its parents handles
        // ReceiveDamage.
        Player.SendMessageUpwards("ReceiveDamage", dmg, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Clears the hit flags after 0.5 s, then 1.5 s later marks this enemy Spotted, so being shot
    /// makes it engage from any distance.
    /// </summary>
    IEnumerator ResetTrigger()
    {
        yield return new WaitForSeconds(0.5f);
        Animator.SetBool("isHit", false);
        Animator.SetBool("isWalkHit", false);
        yield return new WaitForSeconds(1.5f);
        Spotted = true;
    }
}
