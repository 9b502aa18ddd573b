using Newtonsoft.Json;
using System;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A base class for a Json enum converter based object.
    /// </summary>
    /// <typeparam name="T">The enum type, written to JSON as a string.</typeparam>
    public abstract class MyJsonEnumConverter<T> : JsonConverter
    {
        /// <summary>
        /// Conver the enum to a string.
        /// </summary>
        /// <param name="enumeration">The enum to convert to string or object.</param>
        /// <returns>A C# string</returns>
        protected abstract string EnumToString(T enumeration);

        /// <summary>
        /// Convert a string to the enum type.
        /// </summary>
        /// <param name="value">The string to convert to the enum type.</param>
        /// <returns>The enum type.</returns>
        protected abstract T StringToEnum(string value);

        /// <inheritdoc />
        public sealed override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            T item = (T)value;
            serializer.Serialize(writer, EnumToString(item));
        }

        /// <inheritdoc />
        public sealed override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            string val = serializer.Deserialize<string>(reader);
            return StringToEnum(val);
        }

        /// <inheritdoc />
        public sealed override bool CanConvert(Type objectType)
        {
            return (typeof(T).IsAssignableFrom(objectType));
        }

        /// <inheritdoc />
        public sealed override bool CanRead => true;

        /// <inheritdoc />
        public sealed override bool CanWrite => true;
    }
}
