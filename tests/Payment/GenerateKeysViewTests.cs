using System.Security.Cryptography;
using System.Text;
using Brabedex.Scripts.Payment;
using UnityEngine;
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
            EngineLoop.Initialize();
            var view = new GameObject("GenerateKeysView", typeof(RectTransform));
            view.SetActive(false);
            view.AddComponent<GenerateKeysView>();
            InputField Field(string name)
            {
                var field = new GameObject(name, typeof(RectTransform));
                field.transform.SetParent(view.transform);
                return field.AddComponent<InputField>();
            }
            var privateKey = Field("PrivateKey");
            var publicKey = Field("PublicKey");

            view.SetActive(true);
            EngineLoop.Step(0.02f);

            var data = Encoding.UTF8.GetBytes("A signed message");
            using (var signer = new RSACryptoServiceProvider())
            using (var verifier = new RSACryptoServiceProvider())
            {
                signer.FromXmlString(privateKey.text);
                verifier.FromXmlString(publicKey.text);
                Assert.True(verifier.PublicOnly);
                Assert.Equal(PaymentConstants.KeySize, verifier.KeySize);
                Assert.True(verifier.VerifyData(data, "SHA256", signer.SignData(data, "SHA256")));
            }
        }
    }
}
