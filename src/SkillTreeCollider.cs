/*
 * Opens the skill tree canvas and marks the tree as started when an object on layer 9 enters this
 * trigger.
 */
using UnityEngine;

public class SkillTreeCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 9)
        {
            SingletonRefrencee.Instance.OnCollEnterEvents.SkillTreeCanvasAnim.gameObject.SetActive(true);
            SingletonRefrencee.Instance.OnCollEnterEvents.QGTreeStarted = true;
        }
    }
}
