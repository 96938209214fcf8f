// Stand-ins for the store assets: the third-person shooter kit (TPSA_*) and the radar (TrackedObject).
using UnityEngine;

public class TPSA_Damage
{
    public RaycastHit hit;
    public Collider collider;
    public Ray ray;
    public float Damage, Power;
}

public static class TPSA_Utils
{
    public static void PlaySoundAtPosition(AudioClip clip, Vector3 position, float volume, Transform parent, float delay) =>
        Debug.Log($"{clip.name} at {position}");
}

public class TPSA_PlayerController : MonoBehaviour
{
    public float Health = 100;

    void ReceiveDamage(TPSA_Damage dmg) => Health -= dmg.Damage;
}

public class TrackedObject : MonoBehaviour
{
    public bool Tracked = true;

    public void DoNotTrackObject() => Tracked = false;
}
