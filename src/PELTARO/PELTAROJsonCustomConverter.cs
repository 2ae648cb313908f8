/*
 * Hands Json.NET reading and writing of attribute-marked types to their own ICISJsonConvertable
 * code. The static constructor builds one shared converter and the list of marked types before
 * either is first read. CanConvert checks that list, ReadJson parses through a new instance and
 * WriteJson calls the value itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;


namespace PELTARO
{
    public class PELTAROJsonCustomConverter : JsonConverter
    {
        private static List<Type> s_convertable;
        private static PELTAROJsonCustomConverter s_defaultConverter;

        public static List<Type> ConvertableTypes
        {
            get { return s_convertable; }
        }

        public static PELTAROJsonCustomConverter defaultConverter
        {
            get { return s_defaultConverter; }
        }

        static PELTAROJsonCustomConverter()
        {
            s_defaultConverter = new PELTAROJsonCustomConverter();
            s_convertable = ReflectionHelper.GetTypesByAttribute(typeof(PELTAROJsonConvertable),
                ReflectionHelper.AssemblyEngine);
        }

        public override bool CanConvert(Type objectType)
        {
            // List.Contains matches exact types only.
            return s_convertable.Contains(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Requires a public parameterless constructor; that instance's ReadJson decides which
            // object is returned.
            ICISJsonConvertable convertable = (Activator.CreateInstance(objectType) as ICISJsonConvertable);
            if (convertable == null)
            {
                throw new Exception(string.Format("type:{0} not impl ICISJsonConvertable", objectType));
            }

            return convertable.ReadJson(reader, objectType, existingValue, serializer);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null value writes no token at all.
            if (value == null)
            {
                return;
            }

            (value as ICISJsonConvertable).WriteJson(writer, value, serializer);
        }
    }
}
