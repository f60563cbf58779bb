using UnityEngine;

public class EnemySpawner : MonoBehaviour
{

    public Transform frog;
	public Transform johnMadden;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// In this else-if chain at most one key acts per frame, and spawning is checked before
		// quitting.
		if(Input.GetKeyDown(KeyCode.Alpha1))
            Instantiate(frog, RandPos(), Quaternion.identity);
		else if(Input.GetKeyDown(KeyCode.Alpha2))
            Instantiate(johnMadden, RandPos(), Quaternion.identity);
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	Vector3 RandPos()
	{
		// random in bottom 60% of screen
		Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.0f, 1.0f),
															   Random.Range(0.0f, 0.6f),
															   0));
		// A viewport z of 0 gives a point at the camera's depth, so z is reset to the play plane.
		pos.z = 0;
		return pos;
	}
}
