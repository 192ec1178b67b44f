namespace PRIVORA.Data
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// A long travels as a JSON string ("12345678901234567"), so it keeps full precision; a plain
    /// JSON number is read too.
    /// </summary>
    public class LongToStringConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(long);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return 0L;

            return Convert.ToInt64(reader.Value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }
    }
}
