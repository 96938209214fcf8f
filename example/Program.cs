/*
 * Builds a scene on the stub engine, runs twelve half-second frames and prints the player's health
 * and the game state. Scene must run before Enemy, since its Engine.Reset wipes every object and
 * coroutine.
 */
using System;
using UnityEngine;

var player = Scene(args.Length > 0 ? int.Parse(args[0]) : 1, 2);
var guard = Enemy(player, 30, 20).gameObject;
var destination = new GameObject("Destination") { tag = "Destination" }.AddComponent<Collider>();
var walker = Enemy(player, -40, 5, destination.transform).gameObject;
for (var frame = 0; frame < 12; frame++)
{
    // Four 5-unit moves take the player from z 0 to 20, which is 10 from the guard at z 30 and so
    // inside its range of 20.
    if (frame < 4) player.transform.position.z += 5;
    else guard.SendMessageUpwards("ReceiveDamage", new TPSA_Damage { Damage = 25 }, SendMessageOptions.DontRequireReceiver);
    Engine.Step(0.5f);
}
// Engine.Step never raises OnTriggerEnter, so the arrival at the destination is delivered by hand.
walker.SendMessage("OnTriggerEnter", destination);
// Instance is set only by GameManager.Awake, which ran during the first Step.
var game = GameManager.Instance;
Console.WriteLine($"Health {player.Health}, objectives {game.Objectives}, objective {game.CurrentObjective}, status {game.GameStatus}");

public partial class Program
{
    public static TPSA_PlayerController Scene(int level, int objectives)
    {
        Engine.Reset();
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.CurrentLevel = level;
        game.Objectives = objectives;
        var player = new GameObject("Player");
        player.AddComponent<Collider>();
        return player.AddComponent<TPSA_PlayerController>();
    }

    public static EnemyAI Enemy(TPSA_PlayerController player, float z, float range, Transform target = null)
    {
        var enemy = new GameObject("Enemy") { tag = "Enemy", transform = { position = new(0, 0, z) } };
        enemy.AddComponent<Animator>();
        enemy.AddComponent<TrackedObject>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<SpriteRenderer>();
        var ai = enemy.AddComponent<EnemyAI>();
        ai.Player = player.gameObject;
        ai.MuzzleFlash = new GameObject("MuzzleFlash");
        ai.MuzzleParent = enemy.transform;
        ai.ShootSound = new AudioClip { name = "Shot" };
        ai.BloodHit = new GameObject("BloodHit").AddComponent<Animator>();
        ai.Health = 100;
        ai.Damage = 10;
        ai.Range = range;
        ai.isWalking = target != null;
        ai.Target = target;
        return ai;
    }
}
