using UnityEngine;

public class ObjectDestoyer : MonoBehaviour {

    public float lifeTime;
    float timer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Uses scaled time, so at timeScale 0 the countdown stops.
        timer += Time.deltaTime;
        if(timer >= lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
