// Stand-in for the joystick package's sample base class AbstractTargetFollower: the camera rigs derive from it; no member of it is used.
namespace UltimateJoystickExample.ThirdPerson
{
    public abstract class AbstractTargetFollower : UnityEngine.MonoBehaviour { }
}
