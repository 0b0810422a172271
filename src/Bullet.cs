/*
 * Fires a projectile at a random point near the player car, with its velocity set once in Start.
 * It explodes on its first collision, damaging any Car it hits, or once its lifetime limit passes.
 * Either way it spawns a sound, debris cubes and a detached explosion effect, then destroys
 * itself.
 */
using System;
using UnityEngine;

public class Bullet : MonoBehaviour {

    public GameObject explosionPrefab;

    private float lifeTime;
    public float speed = 100f;
    private float lifeTimeOfTheBullet = 300f;

    private bool exp;

    private Vector3 destPoint;
    private float damage = 20f;
    private bool go;
    private Rigidbody rb;
    private Vector3 startPoint;
    
    // Start is called before the first frame update
    void Start() {
        startPoint = transform.position;
        // The int overload of Random.Range excludes the maximum, so speed is a whole number from
        // 100 to 199.
        speed = UnityEngine.Random.Range(100, 200);
        SetDestinationPoint();
        go = true;
        rb = GetComponent<Rigidbody>();
        var heading = destPoint - transform.position;
        var velDir = heading.normalized * speed;
        // Velocity is set only here; from then on the rigidbody's physics moves the bullet.
        rb.velocity = velDir;
    }

    void Update() {
        if(!go)
            return;

        lifeTime += Time.deltaTime;

        if (gameObject.activeSelf && lifeTime > lifeTimeOfTheBullet) {
            Explosion();
        }
    }

    private void SetDestinationPoint() {
        // Aims at a random point within 50 units of the player car, then flattens it to the car's
        // height so the shot stays level with it.
        destPoint = GameManager.instance.playerCar.transform.position + UnityEngine.Random.insideUnitSphere * 50f;
        destPoint = new Vector3(destPoint.x, GameManager.instance.playerCar.transform.position.y, destPoint.z);
    }


    void OnCollisionEnter(Collision col) {
        // exp makes the hit handling run once, even if several collisions arrive before the bullet
        // is destroyed.
        if (!exp) {
            Car playerCar = null;
            if (col.gameObject.CompareTag("Player")) {
                playerCar = col.gameObject.GetComponent<Car>();
            }
            else if(col.gameObject.CompareTag("CarBody")) {
                // CarBody colliders sit on a child object, so the Car is read from the parent.
                playerCar = col.gameObject.transform.parent.GetComponent<Car>();
            }
            
            Debug.Log(col.gameObject.name);
            
            if (playerCar != null) {
                Debug.Log("DAMAAAAAAAAAAAAAGE");
                playerCar.TakeDamage(damage);
            }
            Debug.Log(col.gameObject.name);
            Explosion();
            exp = true;
        }
    }

    private void Explosion() {
        Instantiate(GameManager.instance.expSound, transform.position,Quaternion.identity);
        explosionPrefab.SetActive(true);
        explosionPrefab.transform.parent = null;
        GameManager.instance.CreateCubes(transform.position,20);
        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        Debug.DrawRay(startPoint, destPoint - transform.position);
    }
}
