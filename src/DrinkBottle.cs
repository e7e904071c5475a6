/*
 * Moves a bottle along the right axis of the shared DrinkAngles transform each frame, and turns
 * that axis when the bottle's trigger meets a wall. Each hit on a wall tagged wall turns it by a
 * random 130 to 159 degrees.
 */
using UnityEngine;

public class DrinkBottle : MonoBehaviour
{

    public float mDisplayTime = 10f;
    public Transform drinkAngles;
    public Transform target;
    public float cDisplayTime;
    public float speed;
    public bool isDrinkMoveTime;

    public bool isDrinkMove = true;
    public float angle;
    public GameObject LeftWall;
    public DrinkMoveTime dMoveTime;
    private void Start()
    {
        drinkAngles = GameObject.Find("DrinkAngles").transform;
        dMoveTime = GameObject.Find("Wall").GetComponent<DrinkMoveTime>();

    }
    private void Update()
    {
        // Turning DrinkAngles in OnTriggerEnter2D changes this direction, and speed is in world
        // units per second.
        transform.Translate(drinkAngles.right * speed * Time.deltaTime, Space.World);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        angle = 0f;
        int ranAngle = 0;
        if (angle > 360f)
        {
            angle -= 360f;
        }
        if (other.CompareTag("wall"))
        {
            // The int overload of Random.Range excludes 160. Only colliders tagged wall get a
            // turn, so an untagged object with a wall name rotates by zero.
            ranAngle = Random.Range(130, 160);
        }
        if (other.gameObject.name.Equals("UpWall"))
        {
            angle += ranAngle;
            drinkAngles.Rotate(0, 0, angle);
        }
        if (other.gameObject.name.Equals("DownWall"))
        {
            angle += ranAngle;
            drinkAngles.Rotate(0, 0, angle);
        }
        if (other.gameObject.name.Equals("LeftWall"))
        {
            angle += ranAngle;
            drinkAngles.Rotate(0, 0, angle);
        }
        if (other.gameObject.name.Equals("RightWall"))
        {
            angle += ranAngle;
            drinkAngles.Rotate(0, 0, angle);
        }
    }

}
