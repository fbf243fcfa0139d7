/*
 * Generates a fresh RSA key pair of PaymentConstants.KeySize bits on Start and writes its XML
 * forms into the input fields named PrivateKey and PublicKey.
 */
using System.Security.Cryptography;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Brabedex.Scripts.Payment {
	public class GenerateKeysView : RectTransformBehaviour {
		private InputField _privateKey;
		private InputField _publicKey;

		protected override void Awake() {
			base.Awake();
			_privateKey = this.GetComponent<InputField>("PrivateKey");
			_publicKey = this.GetComponent<InputField>("PublicKey");
		}

		protected override void Start() {
			base.Start();
			using(RSACryptoServiceProvider csp = new RSACryptoServiceProvider(PaymentConstants.KeySize)) {
				// Passing true includes the private parameters; false exports only the public
				// modulus and exponent.
				_privateKey.text = csp.ToXmlString(true);
				_publicKey.text = csp.ToXmlString(false);
			}
		}
	}
}
