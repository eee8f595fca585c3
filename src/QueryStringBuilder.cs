/*
 * Appends URL-encoded name=value pairs to a base URL. The first pair added gets '?' and later ones
 * get '&', and Build returns the accumulated string.
 */
using System.Globalization;
using System.Text;
using System.Web;

class QueryStringBuilder
{
    private readonly StringBuilder builder;
    private bool isFirst;
    internal QueryStringBuilder(string url)
    {
        builder = new StringBuilder(url);
        isFirst = true;
    }

    internal void AddParameter(string name, string value)
    {
        // A null value is skipped entirely and does not use up the '?', so the next non-null pair
        // still starts the query.
        if (value != null)
        {
            builder.Append(isFirst ? '?' : '&');
            isFirst = false;
            builder.Append(name);
            builder.Append('=');
            builder.Append(HttpUtility.UrlEncode(value));
        }
    }

    internal void AddObjectParameter(string name, object value)
    {
        if (value != null)
        {
            AddParameter(name, value.ToString());
        }
    }

    internal void AddFloatParameter(string name, float value)
    {
        // The invariant culture keeps '.' as the decimal separator whatever the machine's locale,
        // so 1.5 stays "1.5".
        AddParameter(name, value.ToString(CultureInfo.InvariantCulture));
    }

    internal void AddIntParameter(string name, int value)
    {
        AddParameter(name, value.ToString(CultureInfo.InvariantCulture));
    }

    internal string Build()
    {
        return builder.ToString();
    }
}
