/*
 * Loads the key-generation scene and reads the key pair its view shows in two input fields as RSA
 * key XML. The public key must carry no private part and have the configured key size. A SHA256
 * signature of a fixed message, made with the private key, must verify with the public key. One
 * 0.02-second step is all the view is given to fill its fields.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.Payment;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Payment
{
    [Collection("Engine")]
    public class GenerateKeysViewTests : EngineHost
    {
        [Fact]
        public void ViewShowsAKeyPairWhosePublicKeyVerifiesWhatThePrivateKeySigned()
        {
            Scenes.Install();
            SceneManager.LoadSceneAsync(Scenes.GenerateKeys, LoadSceneMode.Single);
            EngineLoop.Step(0.02f);

            var fields = Object.FindObjectOfType<GenerateKeysView>().GetComponentsInChildren<InputField>();
            var data = Encoding.UTF8.GetBytes("A signed message");
            using (var signer = new RSACryptoServiceProvider())
            using (var verifier = new RSACryptoServiceProvider())
            {
                signer.FromXmlString(fields.Single(f => f.name == "PrivateKey").text);
                verifier.FromXmlString(fields.Single(f => f.name == "PublicKey").text);
                // PublicOnly means the public field carries no private parameters.
                Assert.True(verifier.PublicOnly);
                Assert.Equal(PaymentConstants.KeySize, verifier.KeySize);
                Assert.True(verifier.VerifyData(data, "SHA256", signer.SignData(data, "SHA256")));
            }
        }
    }
}
