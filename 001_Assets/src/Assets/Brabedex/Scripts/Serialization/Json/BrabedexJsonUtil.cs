/*
 * Serves as the shared JSON gateway. It holds one lazily built fsSerializer with custom converters
 * and processors, helpers to go between objects and bytes, text or files with optional zipping,
 * and a deep Copy by round trip. On request, loading first upgrades the raw parsed tree with the
 * version converters registered by Initialize, so Initialize must run before old files are loaded.
 * Serialization and typed deserialization pass their status to AssertSuccessWithoutWarnings rather
 * than returning it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Serialization.Json.Converters;
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.Extensions;
using Externals.Mokus.UnityUtils.Extensions;
using FullSerializer;
using Brabedex.Scripts.Serialization.Converters;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Serialization.Json
{
  public static class BrabedexJsonUtil
  {
    private static fsSerializer _serializer;

    public static fsSerializer Serializer
    {
      get
      {
        // Built on first access, then reused by every later call.
        if (_serializer == null)
        {
          _serializer = new fsSerializer();
          _serializer.AddConverter(new PropertiesDictionaryConverter());
          _serializer.AddConverter(new ObjectConverter());
          _serializer.AddConverter(new EasingConverter());
          _serializer.AddProcessor(new TypeAliasProcessor());
          _serializer.AddProcessor(new AssemblyRemoveProcessor());
        }

        return _serializer;
      }
    }

    private static readonly Flag ShouldInitialize = new Flag(true);

    public static void Initialize()
    {
      // The flag guards registration; registering the same converter twice would make
      // SortedDictionary.Add throw on the duplicate version key.
      if (ShouldInitialize.Use())
        AddConverter(new RemoveOldTransitionsConverter());
    }
    
    private static void AddConverter(VersionConverterBase converter)
    {
      VersionConverters.Add(converter.Version, converter);
    }

    /// <summary>
    /// Keyed and sorted by converter version in ascending order, so upgrades apply from oldest to
    /// newest, and two converters can't share one version.
    /// </summary>
    private static readonly SortedDictionary<float, VersionConverterBase> VersionConverters = new SortedDictionary<float, VersionConverterBase>();

    public static T Copy<T>(T data) where T : new()
    {
      // The deep copy is a UTF-8 JSON round trip, so only what the serializer writes survives in
      // the copy.
      return DeserializeBytes<T>(Serialize(data));
    }

    public static T DeserializeBytes<T>(byte[] bytes, bool unzip = false) where T : new()
    {
      // Set unzip only for bytes that were produced with zip set to true.
      if (unzip)
        bytes = ZipUtil.UnZip(bytes);
      return DeserializeText<T>(Encoding.UTF8.GetString(bytes));
    }

    public static Task<byte[]> SerializeAsync<T>(T data, bool zip = false)
    {
      return  Task.Run(() => Serialize(data, zip)).LogExceptions();
    }
    
    public static byte[] Serialize<T>(T data, bool zip = false)
    {
      string json = SerializeToText(data);
      var bytes = Encoding.UTF8.GetBytes(json);
      if (!zip)
        return bytes;

      return ZipUtil.Zip(bytes);
    }

    public static void Serialize(object data, string fileName)
    {
      var json = SerializeToText(data);
      File.WriteAllText(fileName, json);
    }

    public static string SerializeToText(object value)
    {
      fsData data;
      Serializer.TrySerialize(value, out data).AssertSuccessWithoutWarnings();;
      // The output is indented, human-readable JSON.
      return fsJsonPrinter.PrettyJson(data);
    }

    public static T DeserializeFile<T>(string fileName, bool processVersions = false) where T : new()
    {
      // A missing file returns default(T), which is null for reference types, rather than
      // throwing.
      if (!File.Exists(fileName))
        return default(T);
      string json = File.ReadAllText(fileName);
      return DeserializeText<T>(json, processVersions);
    }

    public static T DeserializeText<T>(string text, bool processVersionChanges = false) where T : new()
    {
      fsData data = fsJsonParser.Parse(text);
      // Upgrades edit the parsed tree in place before typed deserialization, so converters can
      // remove entries whose types no longer map to any class.
      if(processVersionChanges)
        ProcessVersions(data);
      T o = new T();

      Serializer.TryDeserialize(data, ref o).AssertSuccessWithoutWarnings();
      
      return o;
    }

    private static void ProcessVersions(fsData data)
    {
      // Reads DataVersion from the top-level JSON object; when the entry is absent, the result is
      // null.
      var dataVersion = data.AsDictionary.TryGetValue("DataVersion")?.AsDouble;
      foreach (var converterBase in VersionConverters)
      {
        // For example, a file at 0.5 runs the 0.6 converter, a file at 0.7 skips it, and a file
        // with no DataVersion runs every converter.
        if (dataVersion == null || dataVersion <  converterBase.Value.Version)
          converterBase.Value.Process(data);
      }
    }
  }
}
