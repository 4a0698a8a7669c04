using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static int points;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        points = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        transform.position += new Vector3(Input.GetAxis("Horizontal") * speed * Time.deltaTime, 0f, 0f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Outside")) //Caught item gives a point and fills the countdown
        {
            points++;
            GameMaster.timeLeft = 22.5f;
            Destroy(collision.gameObject);
        }
    }
}
