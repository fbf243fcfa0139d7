/*
 * Adds empty virtual OnPreRender and OnPostRender methods to BehaviourBase, so a subclass
 * overrides only the hook it needs.
 */
namespace Assets.Telriren.UnityTools.Behaviour
{
    public class CameraBehaviourBase : BehaviourBase
    {
        public virtual void OnPreRender()
        {
        }

        public virtual void OnPostRender()
        {
        }
    }
}
