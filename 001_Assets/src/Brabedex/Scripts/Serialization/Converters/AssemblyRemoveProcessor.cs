using Assets.Telriren.UnityTools.UnityExtensions;

namespace Brabedex.Scripts.Serialization.Converters {
	/// <summary>
	/// Need to use this class to support backwards compatibility with old JSON format.
	/// </summary>
	public class AssemblyRemoveProcessor : TypeNameProcessor {
		private const string TrimString = ", Assembly-CSharp";

		protected override string SerializeTypeName(string typeName) => typeName;
		protected override string DeserializeTypeName(string typeName) => typeName.RemoveAtEnd(TrimString);
	}
}
