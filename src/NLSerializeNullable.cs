/*
 * Two Json.NET converters translate between JSON and numeric or date values, with special handling
 * for absent values. The float converter reads null, the NaN string or an empty string as
 * NLConstants.MissingDoubleValue, and it writes NaN, infinity or null as an empty string. The date
 * converter reads strings through NLHelpers.ConvertFromUTC8601Date and writes UTC text with
 * millisecond precision.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Brimeto.Notelib;

internal class NonFiniteFloatConverter : JsonConverter
{
    public override bool CanRead
    {
        get { return true; }
    }

    public override bool CanWrite
    {
        get { return true; }
    }

    public override bool CanConvert(Type objectType)
    {
        return ((objectType == typeof(double)) || (objectType == typeof(float)));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var token = reader.TokenType;

        if (token == JsonToken.Null)
        {
            // For float targets the missing value is cast to float so that the boxed result
            // matches the requested type.
            return (objectType == typeof(double)) ? (object)NLConstants.MissingDoubleValue : (float)NLConstants.MissingDoubleValue;
        }

        // Any other token is read as a string and then parsed with the invariant culture, so "1.5"
        // parses as 1.5 whatever the machine's locale.
        var s = serializer.Deserialize<string>(reader);
        if (s == JsonConvert.NaN || s == string.Empty)
        {
            return (objectType == typeof(double)) ? (object)NLConstants.MissingDoubleValue : (float)NLConstants.MissingDoubleValue;
        }
        
        if (objectType == typeof(double))
            return double.Parse(s, CultureInfo.InvariantCulture);
        else
            return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // A boxed float fails the double? cast, so a second attempt widens it to double.
        var v = value as double?;
        if (v == null)
        {
            v = (double?)(value as float?);
        }

        // Non-finite values are written as an empty string, which ReadJson reads back as the
        // missing value rather than as the original infinity.
        if (v == null || double.IsNaN(v.Value) || double.IsInfinity(v.Value))
        {
            writer.WriteValue("");
            return;
        }
        writer.WriteValue(v.Value);
        
    }
}

internal class Iso8601DateTimeConverter : JsonConverter
{
    public override bool CanRead
    {
        get { return true; }
    }

    public override bool CanWrite
    {
        get { return true; }
    }

    public override bool CanConvert(Type objectType)
    {
        return ((objectType == typeof(Nullable<DateTime>)) || (objectType == typeof(DateTime)));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var token = reader.TokenType;

        if (token == JsonToken.Null)
        {
            // JSON null is accepted only for DateTime? targets, and a plain DateTime target
            // throws.
            if (objectType == typeof(Nullable<DateTime>))
                return (DateTime?)null;
            else
                throw new ArgumentException("Not Nullable DateTime");
        }

        var s = serializer.Deserialize<string>(reader);
        
        return NLHelpers.ConvertFromUTC8601Date(s);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // A DateTime of local kind at UTC+2 holding 10:00 is converted to UTC and written as
        // "...08:00:00.000Z", and null becomes an empty string.
        var v = value == null ? string.Empty : ((DateTime)value).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        writer.WriteValue(v);
    }
}
