using UnityEngine;

/// <summary>
/// Launches along transform.up at spawn. GameMaster spawns with identity rotation, so that is
/// straight up.
/// </summary>
public class ObjectBehaviour : MonoBehaviour
{
    public float force;
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
       rb = GetComponent<Rigidbody2D>();
       rb.velocity = transform.up * force;
       // Rotated after the velocity is set, so the launch direction is unaffected.
       rb.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * 360F);
    }

    // Update is called once per frame
    private void Update()
    {
        rb.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.realtimeSinceStartup) * 360F);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Removed once it touches a trigger tagged Outside.
        if (collision.CompareTag("Outside"))
        {
            Destroy(gameObject);
        }
    }
}
