/*
 * Builds an RSA provider in Awake and imports the shared public key, so it holds only public
 * parameters.
 */
using System.Security.Cryptography;
using Assets.Telriren.UnityUtils.UI;

namespace Brabedex.Scripts.Payment {
	public class PaymentView : RectTransformBehaviour {
		private RSACryptoServiceProvider _cryptoServiceProvider;

		protected override void Awake() {
			base.Awake();
			_cryptoServiceProvider = new RSACryptoServiceProvider(PaymentConstants.KeySize);
			_cryptoServiceProvider.FromXmlString(PaymentConstants.PublicKey);
		}
	}
}
