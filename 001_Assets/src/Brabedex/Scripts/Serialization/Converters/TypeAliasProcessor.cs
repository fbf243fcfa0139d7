/*
 * Replaces full type names in $type fields with short aliases when writing and restores them when
 * reading. The constructor scans this assembly for types marked with JsonTypeNameAttribute and
 * also maps float and int; where the lookup yields null, TypeNameProcessor keeps the original
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Telriren.UnityUtils.Extensions;

namespace Brabedex.Scripts.Serialization.Converters {
	public class TypeAliasProcessor : TypeNameProcessor {
		private readonly Dictionary<string, string> _nameToType = new Dictionary<string, string>();
		private readonly Dictionary<string, string> _typeToName = new Dictionary<string, string>();

		public TypeAliasProcessor() {
			foreach(Type type in GetType().Assembly.GetTypes().Where(x => x.GetCustomAttributes(false).Any(y => y is JsonTypeNameAttribute))) {
				JsonTypeNameAttribute jsonTypeName = type.GetCustomAttributes(false).OfType<JsonTypeNameAttribute>().First();
				var name = jsonTypeName.Name;
				Add(name, type);
			}
			Add("float", typeof(float));
			Add("int", typeof(int));
		}

		/// <summary>
		/// Dictionary.Add throws on a repeated key, so two types sharing an alias, or an alias
		/// clashing with float or int, stop construction.
		/// </summary>
		private void Add(string name, Type type) {
			_nameToType.Add(name, type.FullName);
			_typeToName.Add(type.FullName, name);
		}

		protected override string SerializeTypeName(string typeName) {
			return ReplaceName(typeName, _typeToName);
		}

		protected override string DeserializeTypeName(string typeName) {
			return ReplaceName(typeName, _nameToType);
		}

		private string ReplaceName(string name, Dictionary<string, string> aliasMap) {
			return aliasMap.TryGetValue(name);
		}
	}
}
