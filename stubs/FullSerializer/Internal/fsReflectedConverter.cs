// Stands in for the FullSerializer library (not served by any registry): fsReflectedConverter, the
// converter of last resort, writes an object as a JSON object with one entry for each of its
// members (see fsMember) and reads it back into the members whose entries are there.
using System;
using System.Collections.Generic;

namespace FullSerializer.Internal
{
    public class fsReflectedConverter : fsConverter
    {
        public override bool CanProcess(Type type)
        {
            return true;
        }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            fsResult result = fsResult.Success;
            var entries = new Dictionary<string, fsData>();
            foreach (fsMember member in fsMember.Get(instance.GetType()))
            {
                fsResult memberResult = Serializer.TrySerialize(member.StorageType, member.ConverterType, member.Read(instance), out fsData memberData);
                result += memberResult;
                if (!memberResult.Failed && memberData != null)
                    entries[GetJsonName(member)] = memberData;
            }

            serialized = new fsData(entries);
            return result;
        }

        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsDictionary)
                return FailExpectedType(data, fsDataType.Object);

            fsResult result = fsResult.Success;
            Dictionary<string, fsData> entries = data.AsDictionary;
            foreach (fsMember member in fsMember.Get(instance.GetType()))
            {
                if (!entries.TryGetValue(GetJsonName(member), out fsData memberData))
                    continue;

                // The member's current value is passed on, so that an object already there (a
                // readonly collection, say) is filled rather than replaced.
                object value = member.Read(instance);
                fsResult memberResult = Serializer.TryDeserialize(memberData, member.StorageType, member.ConverterType, ref value);
                result += memberResult;
                if (!memberResult.Failed)
                    member.Write(instance, value);
            }

            return result;
        }

        private string GetJsonName(fsMember member)
        {
            return member.JsonName ?? Serializer.Config.GetJsonNameFromMemberName(member.Info.Name, member.Info);
        }
    }
}
