// Stand-in for the Unity engine: UnityEngine.Animator. There are no animation controllers here: it keeps
// the parameters that scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => _bools[name] = value;
    }
}
