/*
 * Makes a pedestrian wander the NavMesh, picking a random nearby destination every 1.5 seconds.
 * When the player or a car body touches it, it counts as a destroyed enemy, spawns cubes, a death
 * sound and a coin, and removes itself.
 */
using UnityEngine;
using UnityEngine.AI;

public class Citizen : MonoBehaviour
{
    NavMeshAgent agent;
    float timer;
    float wanderTimer = 1.5f;
    float wanderRadius = 15f;
    bool dead;

    void OnEnable()
    {
        agent = GetComponent<NavMeshAgent>();
        // Starting at the full interval makes the first Update choose a destination at once rather
        // than after 1.5 seconds.
        timer = wanderTimer;        
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= wanderTimer)
        {
            Vector3 newPos = RandomNavSphere(transform.position, wanderRadius, -1);
            agent.SetDestination(newPos);
            timer = 0;
        }
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        Vector3 randDirection = Random.insideUnitSphere * dist;

        randDirection += origin;

        NavMeshHit navHit;

        // SamplePosition snaps the random point to the nearest NavMesh point within dist, and a
        // layermask of -1 accepts every area.
        NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);

        return navHit.position;
    }

    private void OnTriggerEnter(Collider col)
    {
        // The flag stops a second collider in the same frame from scoring again, because Destroy
        // only takes effect at the end of the frame.
        if (dead) return;
        if (col.gameObject.CompareTag("Player") ||col.gameObject.CompareTag("CarBody"))
        {
            dead = true;
            GameManager.instance.soloManager.destroyEnemies++;
            GameManager.instance.CreateCubes(transform.position, 15);
            Instantiate(GameManager.instance.humanDeathSound, transform.position, Quaternion.identity);
            // Rotating to the reverse of the camera's forward makes the coin face the camera.
            Instantiate(GameManager.instance.coin, transform.position, Quaternion.LookRotation(-GameManager.instance.RCCcam.transform.forward));
            Destroy(gameObject);
        }
    }
}
