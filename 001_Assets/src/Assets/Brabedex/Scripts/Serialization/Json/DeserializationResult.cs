/*
 * Pairs a deserialized object with the FullSerializer fsResult of its deserialization. It also
 * adds extension methods on fsSerializer that parse JSON from a file or a string into a new T.
 * DeserializeFile reads the file and hands the text to DeserializeText, and both return the status
 * to the caller instead of asserting on it.
 */
using System.IO;

using FullSerializer;

using JetBrains.Annotations;

namespace Assets.Brabedex.Scripts.Serialization.Json
{
  /// <summary>
  ///   Represent a deserialization process result.
  /// </summary>
  /// <typeparam name="T">Object type.</typeparam>
  public struct DeserializationResult<T>
  {
    /// <summary>
    ///   Serialization success status.
    /// </summary>    
    [NotNull]
    public readonly fsResult Results;

    /// <summary>
    ///   Deserialized object.
    /// </summary>
    public T Object;

    /// <summary>
    /// Results can be set only here, because the field is readonly.
    /// </summary>
    public DeserializationResult(T o, fsResult results)
    {
      Results = results;
      Object = o;
    }
  }

  /// <summary>
  ///   Json serializer extensions.
  /// </summary>
  public static class fsSerializerExtensions
  {
    /// <summary>
    ///   Attempts deserializing a file to an object.
    /// </summary>
    /// <typeparam name="T">File's object type.</typeparam>
    /// <param name="serializer">Json serializer instance to perform the deserialization.</param>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>Deserialization result.</returns>
    public static DeserializationResult<T> DeserializeFile<T>(this fsSerializer serializer, [NotNull] string fileName)
      where T : new()
    {
      if (!File.Exists(fileName))
        return new DeserializationResult<T>(default(T), default(fsResult));
      string json = File.ReadAllText(fileName);
      return DeserializeText<T>(serializer, json);
    }

    /// <summary>
    ///   Attempts deserializing a json string into an object.
    /// </summary>
    /// <typeparam name="T">File's object type.</typeparam>
    /// <param name="serializer">Json serializer instance to perform the deserialization.</param>
    /// <param name="text">Json data string.</param>
    /// <returns>Deserialization result.</returns>
    [NotNull]
    public static DeserializationResult<T> DeserializeText<T>(this fsSerializer serializer, [NotNull] string text)
        where T : new()
    {
      // Only the TryDeserialize status goes into the result; the parse step reports nothing
      // through it.
      fsData data = fsJsonParser.Parse(text);
      // A fresh T is created because TryDeserialize fills an existing instance by ref, which is
      // why T must have a parameterless constructor.
      T o = new T();
      fsResult status = serializer.TryDeserialize(data, ref o);
      // The object is returned whatever the status, so callers must check Results before trusting
      // it.
      return new DeserializationResult<T>(o, status);
    }
  }
}
