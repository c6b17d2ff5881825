using Spine.Unity;
using UnityEngine;

/// <summary>
/// The pet's mouth zone on the home screen, a trigger. A fruit dragged into it opens the mouth and
/// marks it inside, so dropping it there feeds the pet; dragged out again, the mouth closes.
/// While a fed fruit is being swallowed (RestrictTrigger) the zone ignores contacts.
/// </summary>
public class HSFruitsEnter : MonoBehaviour
{
    [HideInInspector] public bool inside;
    [HideInInspector] public bool barIn;
    public string[] Actions = { "shikar_lyingdown_curling" };

    void OnTriggerEnter2D(Collider2D other)
    {
        HomeScreenEvlelorTouch pet = DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch;
        if (other.GetComponent<DragAndDropFruits>() != null && !pet.RestrictTrigger)
        {
            inside = true;
            pet.OpenMouthStarter();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        HomeScreenEvlelorTouch pet = DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch;
        if (other.GetComponent<DragAndDropFruits>() != null && !pet.RestrictTrigger)
        {
            inside = false;
            pet.StartCoroutine(pet.CloseMouthNoFood());
        }
    }

    /// <summary>
    /// Plays one of the pet's Actions at random, then goes back to its resting loop.
    /// </summary>
    public void RandomAction()
    {
        SkeletonAnimation pet = DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.EvlelorHSAnimation;
        pet.state.SetAnimation(0, Actions[Random.Range(0, Actions.Length)], false);
        pet.state.AddAnimation(0, "shikar_lyingdown_default", true, 0f);
    }
}
