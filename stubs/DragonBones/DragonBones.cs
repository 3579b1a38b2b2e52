// Stand-in for the DragonBones Unity runtime: an armature component whose animation accepts Play
// and draws nothing.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public Armature armature = new Armature();
    }

    public class Armature
    {
        public DbAnimation animation = new DbAnimation();
    }

    public class DbAnimation
    {
        // A times of -1 loops; with nothing drawn there is no animation state to hand back.
        public object Play(string name = null, int times = -1)
        {
            return null;
        }
    }
}
