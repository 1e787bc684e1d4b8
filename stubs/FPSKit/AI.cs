// Stand-in for the shooter kit's AI: a soldier that walks where it is sent and hits the nearest
// opponent in range (faction 1 allies, faction 2 enemies).
using System;
using UnityEngine;

public class AI : MonoBehaviour
{
    public int factionNum;
    public float shootRange;
    public float attackRange;
    public float listenRange;
    public float pickNextDestDist;
    public float hitPoints = 100f;
    public float damage = 10f;
    public float attackInterval = 1f;
    public float walkSpeed = 2f;
    public float runSpeed = 4f;
    public GameObject deadBodyPrefab;

    public event EventHandler Died;

    Vector3 destination;
    float speed;
    float attackTimer;

    public void GoToPosition (Vector3 position, bool run)
    {
        destination = position;
        speed = run ? runSpeed : walkSpeed;
    }

    public void FinishAttack ()
    {
        attackTimer = 0;
    }

    void Update ()
    {
        // speed stays 0 until GoToPosition, so the AI holds its place.
        transform.position = Vector3.MoveTowards (transform.position, destination, speed * Time.deltaTime);

        if (attackRange <= 0) return;
        attackTimer += Time.deltaTime;
        if (attackTimer < attackInterval) return;

        Component target = null;
        float nearest = shootRange;
        void Consider (Component c)
        {
            float dist = Vector3.Distance (transform.position, c.transform.position);
            if (dist <= nearest) { nearest = dist; target = c; }
        }
        if (factionNum == 2)
        {
            foreach (var p in FindObjectsOfType<FPSPlayer> ()) if (p.HitPoints > 0) Consider (p);
        }
        int foe = factionNum == 2 ? 1 : 2;
        foreach (var ai in FindObjectsOfType<AI> ()) if (ai.factionNum == foe && ai.hitPoints > 0) Consider (ai);
        if (target == null) return;

        attackTimer = 0;
        if (target is FPSPlayer player) player.ApplyDamage (damage);
        else ((AI)target).ApplyDamage (damage, false);
    }

    public void ApplyDamage (float amount, bool headshot)
    {
        if (hitPoints <= 0) return;

        hitPoints = headshot ? 0 : hitPoints - amount;
        if (hitPoints > 0) return;

        Died?.Invoke (this, EventArgs.Empty);
        if (deadBodyPrefab != null)
        {
            var body = Instantiate (deadBodyPrefab, transform.position, transform.rotation);
            var anim = body.GetComponent<DeadBodyAnimHandler> ();
            if (anim != null) anim.SetDeathAnim (headshot);
        }
        Destroy (gameObject);
    }
}
