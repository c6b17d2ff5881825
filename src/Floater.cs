/*
 * Makes a 2D rigidbody float. Each physics step it pushes upward at a point one unit above the
 * object, in proportion to how far that point sits below WaterLevel and damped by vertical
 * velocity. A kinematic body is switched to dynamic, and if buyoantAction is set, after a random
 * delay under one second the water level dips 0.2 and recovers every 1.7 s, repeating endlessly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Floater : MonoBehaviour
{

    public float WaterLevel = 2.5f;
    public float floatHeight;
    public float bounceDamp;

    public float speed = 1f;
    public float oscillateDistance = 0.1f;

    public float ForceFactor;
    private float phase;
    private float actionpointy;
    public Vector2 buoyancyCentreOffset;
    public Vector2 uplift;

    private Rigidbody2D rb2D;
    public bool buyoantAction = true;
    public bool horizontalMovement;
    public bool verticalMovement;

    void Awake()
    {
        rb2D = GetComponent<Rigidbody2D>();
        phase = UnityEngine.Random.Range(0f, 1f);
    }

    void FixedUpdate()
    {

        if (rb2D.isKinematic == false)
        {
            actionpointy = transform.position.y + 1f;
            // Example: with WaterLevel 2.5, y 0.5 and floatHeight 2, the action point is 1.5 and
            // the factor is 1 - (1.5 - 2.5)/2 = 1.5. No force applies once the point is
            // floatHeight or more above WaterLevel.
            ForceFactor = 1f - ((actionpointy - WaterLevel) / floatHeight);
            if (ForceFactor > 0f)
            {
                uplift = -Physics2D.gravity * (ForceFactor - rb2D.velocity.y * bounceDamp);
                rb2D.AddForceAtPosition(uplift, new Vector2(transform.position.x, actionpointy));
            }

        }
        else
        {
            rb2D.isKinematic = false;
            if (buyoantAction)
            {
                StartCoroutine(phaseFloat());
            }
        }
        if (horizontalMovement)
        {
            Vector3 temp = transform.position;
            temp.x += oscillateDistance * Mathf.Sin(Time.time * speed);
            transform.position = temp;
        }
        else if (verticalMovement)
        {
            Vector3 temp = transform.position;
            temp.y += oscillateDistance * Mathf.Sin(Time.time * speed);
            transform.position = temp;
        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        // Objects on layer 16 that touch this one have their mass set to 0.1.
        if (col.gameObject.layer == 16)
        {
            col.gameObject.GetComponent<Rigidbody2D>().mass = 0.1f;
        }
    }
    IEnumerator phaseFloat()
    {
        yield return new WaitForSeconds(phase);
        StartCoroutine((FloatAdjust()));
    }
    IEnumerator FloatAdjust()
    {
        WaterLevel -= 0.2f;
        yield return new WaitForSeconds(1.7f);
        WaterLevel += 0.2f;
        yield return new WaitForSeconds(1.7f);
        StartCoroutine((FloatAdjust()));
    }
}
