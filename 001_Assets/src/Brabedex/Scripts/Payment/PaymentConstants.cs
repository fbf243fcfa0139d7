/*
 * Holds the RSA key size in bits and a public key shared by the payment views.
 */
namespace Brabedex.Scripts.Payment {
	public static class PaymentConstants {
		public const int KeySize = 2048;
		/// <summary>
		/// Public key in the XML form that PaymentView reads with FromXmlString.
		/// </summary>
		public static readonly string PublicKey = "<RSAKeyValue><Modulus>nPUkmyqRMBd7/Z/lUuS785TL7fvOroi9Xq1TN+sE7ViitNB7y5K0myfc2UnSbpCIZLENASoSFuwGJ0PaNiq7NQGeMyg7DAG7ei+Ld7SuesRNWEg79lqLrZhJEha/GpIPs9zT2obQaKft5Nb48fz/I2zozcSDxWzAcLJ8V2uH2y6v8I+7SFAI5OalVENgYY5baSLANW8pukjroMHlfC2jyGMD2S7yzBrpIzvXF9nhKQWNvZ+iDXSOegKYCTT6T1xCWtcNkiGhldTRvTrPIbZjvXjMcUmtxmQ/ZG3Q9Qeo1nWdgwkm3up5dZi+WkMct8pvGvZDQG7oEMtjURg/cWAlQw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
	}
}
