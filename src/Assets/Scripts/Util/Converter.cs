/*
 * Looks up the key and parses its text into T with the invariant culture. Strings come back
 * untrimmed; other types are trimmed first. The object overload returns a value that is already a
 * T as it is; any other value is formatted to text and parsed. Integer types accept decimal text
 * and truncate it, and any result out of range gives the default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads typed values out of table rows (string values) and save data (JSON values).
/// int, long, float, bool, string and enums (by name or number); the default when the key is missing, empty or unreadable.
/// </summary>
public class Converter
{
    public static T Get<T>(Dictionary<string, string> _data, string _key, T _default = default(T))
    {
        string value;
        if (null == _data || null == _key || false == _data.TryGetValue(_key, out value))
            return _default;

        return Parse<T>(value, _default);
    }

    public static T Get<T>(Dictionary<string, object> _data, string _key, T _default = default(T))
    {
        object value;
        if (null == _data || null == _key || false == _data.TryGetValue(_key, out value) || null == value)
            return _default;

        // Example: a long stored under the key but read as int is not a T, so it goes through text
        // and Parse.
        if (value is T)
            return (T)value;

        return Parse<T>(Convert.ToString(value, CultureInfo.InvariantCulture), _default);
    }

    static T Parse<T>(string _value, T _default)
    {
        if (string.IsNullOrEmpty(_value))
            return _default;

        Type type = typeof(T);
        if (type == typeof(string))
            return (T)(object)_value;

        string text = _value.Trim();
        object result;
        // Case is ignored and numeric text is accepted, so "MAX_HP" and "2" both give
        // eSTAT.max_hp.
        if (type.IsEnum)
            return Enum.TryParse(type, text, true, out result) ? (T)result : _default;

        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean:
                {
                    bool b;
                    if (bool.TryParse(text, out b))
                        return (T)(object)b;
                    double n;
                    // Numbers count as booleans too: "0" gives false, while "1" or "0.5" give
                    // true.
                    return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? (T)(object)(n != 0) : _default;
                }
            case TypeCode.Int32:
            case TypeCode.Int64:
                {
                    long l;
                    double d;
                    // Example: "12.7" fails the long parse, then parses as 12.7 and truncates to
                    // 12. The range check keeps that cast inside long.
                    if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                        result = l;
                    else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d >= long.MinValue && d <= long.MaxValue)
                        result = (long)d;
                    else
                        return _default;
                    break;
                }
            case TypeCode.Single:
                {
                    double d;
                    if (false == double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        return _default;
                    // A float is parsed as a double first, and ChangeType narrows it below.
                    result = d;
                    break;
                }
            default:
                // Any other type, such as double or decimal, always gives the default.
                return _default;
        }

        try
        {
            // Reading a long outside int's range as int throws here, as with "3000000000", and
            // that read returns the default.
            return (T)Convert.ChangeType(result, type, CultureInfo.InvariantCulture);
        }
        catch (OverflowException)
        {
            return _default;
        }
    }
}
