using Brabedex.Scripts.Payment;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// The key generation scene: GenerateKeysView with the fields of the private and the public key.
    /// </summary>
    public static class GenerateKeysScene
    {
        public static void Build()
        {
            var canvas = SceneBuilder.Root("Canvas", typeof(Canvas));
            var view = canvas.Child("GenerateKeysView", typeof(GenerateKeysView)).Stretched();
            view.Child("PrivateKey", typeof(InputField));
            view.Child("PublicKey", typeof(InputField));
        }

        // The key pair in the view's fields.
        public static string Shows()
        {
            var view = Object.FindObjectOfType<GenerateKeysView>();
            if (view == null)
            {
                return string.Empty;
            }
            var fields = view.GetComponentsInChildren<InputField>();
            return string.Join("\n", System.Array.ConvertAll(fields, f => $"{f.name}: {f.text}"));
        }
    }
}
