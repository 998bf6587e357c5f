using System;
using Newtonsoft.Json;

/// <summary>
/// Carries the fixed-length wide-character texts (WideChar16/100/200) as plain JSON strings, the
/// form the server writes them in.
/// </summary>
public class WideCharJsonConverter : JsonConverter
{
    /// <summary>
    /// Cuts a text to the given number of characters and drops the zero padding a fixed buffer
    /// leaves behind. Null becomes empty.
    /// </summary>
    public static string Fit(string iText, int iLength)
    {
        if (iText == null)
        {
            return string.Empty;
        }
        int aEnd = iText.IndexOf('\0');
        if (aEnd >= 0)
        {
            iText = iText.Substring(0, aEnd);
        }
        if (iText.Length > iLength)
        {
            iText = iText.Substring(0, iLength);
        }
        return iText;
    }

    public override bool CanConvert(Type iType)
    {
        return iType == typeof(WideChar16) || iType == typeof(WideChar100) || iType == typeof(WideChar200);
    }

    public override void WriteJson(JsonWriter iWriter, object iValue, JsonSerializer iSerializer)
    {
        iWriter.WriteValue(iValue.ToString());
    }

    public override object ReadJson(JsonReader iReader, Type iType, object iExisting, JsonSerializer iSerializer)
    {
        string aText = iReader.Value == null ? string.Empty : iReader.Value.ToString();
        if (iType == typeof(WideChar100))
        {
            return new WideChar100(aText);
        }
        if (iType == typeof(WideChar200))
        {
            return new WideChar200(aText);
        }
        return new WideChar16(aText);
    }
}
