/*
 * Reads typed values out of XML elements and writes values back through an XmlTextWriter. The Xml*
 * readers take an attribute by name, decrypt it with AES.AESDecrypt when AESEncryptValue is set,
 * and then parse it. The XmlTag* readers take the inner text of a child node selected by XPath and
 * never decrypt. A missing key logs an error and returns a fallback such as -1, false, null, a
 * zero vector or an empty collection. Parse failures mostly turn into 0 rather than exceptions,
 * and the Add* writers emit plain text with list items joined by commas.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class WSXmlTools
{
    /// <summary>
    /// Global switch read on every attribute-getter call, so changing it affects all later reads.
    /// The XmlTag* getters and the Add* writers ignore it.
    /// </summary>
    public static bool AESEncryptValue = false;

    /// <summary>
    /// Key passed to AES.AESDecrypt for every encrypted attribute; it has to match the key the
    /// values were encrypted with.
    /// </summary>
    public static string password = "AES_PASSWORD_PLACEHOLDER";

    /// <summary>
    /// Returns -1 for a missing or empty attribute and 0 for text that is not an integer: "12"
    /// gives 12, "" gives -1 and "abc" gives 0. A stored -1 therefore cannot be told apart from a
    /// missing key.
    /// </summary>
    public static int XmlGetInt(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return -1;
        }

        string val = string.Empty;
        // Decryption happens before the empty check, so an attribute that decrypts to an empty
        // string also yields -1.
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return -1;
        }

        int intVal = 0;
        // The TryParse result is ignored; on failure it sets intVal to 0, which then becomes the
        // return value.
        int.TryParse(val, out intVal);

        return intVal;
    }

    /// <summary>
    /// Same lookup, decrypt and empty handling as XmlGetInt, but parses a 64-bit value.
    /// </summary>
    public static long XmlGetLong(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return -1;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return -1;
        }

        // long.Parse throws FormatException or OverflowException on non-numeric or out-of-range
        // text, instead of falling back to 0 as the TryParse-based getters do.
        return long.Parse(val);
    }

    /// <summary>
    /// Only text that parses to exactly 1 yields true. "0", "2", "true", unparseable text, and a
    /// missing or empty attribute all yield false.
    /// </summary>
    public static bool XmlGetBool(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return false;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return false;
        }

        int intVal = 0;
        int.TryParse(val, out intVal);

        if (1 == intVal)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the text, decrypted if enabled. The literal "-1" acts as a null marker, while an
    /// empty attribute comes back as an empty string, not null.
    /// </summary>
    public static string XmlGetStr(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return null;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (val == "-1")
        {
            return null;
        }

        return val;
    }

    /// <summary>
    /// Uses the same -1 fallbacks as XmlGetInt; "2.5" gives 2.5 and "x" gives 0. float.TryParse
    /// follows the current culture, so the accepted decimal separator depends on it.
    /// </summary>
    public static float XmlGetFloat(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return -1;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        { 
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return -1;
        }

        float fval = 0f;
        float.TryParse(val, out fval);

        return fval;
    }

    /// <summary>
    /// Splits on ';' and parses each piece on its own. A bad or empty piece becomes 0 but keeps its
    /// slot, so "1;;3" gives [1, 0, 3] and a trailing ';' adds a final 0.
    /// </summary>
    public static int[] XmlGetIntArray(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return new int[] {};
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return new int[] {};
        }

        string[] temps = val.Split(';');
        int[] intA = new int[temps.Length];
        for (int i = 0; i < temps.Length; ++i)
        {
            int intVal = 0;
            int.TryParse(temps[i], out intVal);
            intA[i] = intVal;
        }
        return intA;
    }

    /// <summary>
    /// Float counterpart of XmlGetIntArray: "0.5;x;2" gives [0.5, 0, 2].
    /// </summary>
    public static float[] XmlGetFloatArray(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return new float[] {};
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return new float[] {};
        }

        string[] temps = val.Split(';');
        float[] floats = new float[temps.Length];
        for (int i = 0; i < temps.Length; ++i)
        {
            float floatVal = 0f;
            float.TryParse(temps[i], out floatVal);
            floats[i] = floatVal;
        }
        return floats;
    }

    /// <summary>
    /// Reads "x;y" with ';' as separator. Only the first two pieces are used: "3.5;2;9" gives (3.5,
    /// 2), and a single value "4" leaves y at 0, giving (4, 0).
    /// </summary>
    public static Vector2 XmlGetPos(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return Vector2.zero;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return Vector2.zero;
        }

        Vector2 posVal = Vector2.zero;

        string[] tempStr = val.Split(';');

        for (int i = 0; i < tempStr.Length; ++i)
        {
            float floatVal = 0f;
            float.TryParse(tempStr[i], out floatVal);
            if (i == 0)
            {
                posVal.x = floatVal;
            }
            else if (i == 1)
            {
                posVal.y = floatVal;
            }
        }

        return posVal;
    }

    /// <summary>
    /// Like XmlGetPos but fills x, y and z from the first three pieces; "1;2" gives (1, 2, 0).
    /// </summary>
    public static Vector3 XmlGetVector3(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return Vector3.zero;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return Vector3.zero;
        }

        Vector3 posVal = Vector3.zero;

        string[] tempStr = val.Split(';');
        float[] floats = new float[tempStr.Length];
        for (int i = 0; i < tempStr.Length; ++i)
        {
            float floatVal = 0f;
            float.TryParse(tempStr[i], out floatVal);
            if (i == 0)
            {
                posVal.x = floatVal;
            }
            else if (i == 1)
            {
                posVal.y = floatVal;
            }
            else if (i == 2)
            {
                posVal.z = floatVal;
            }
        }

        return posVal;
    }

    /// <summary>
    /// Pairs are separated by ';' and their components by ','. The array has one slot per pair, and
    /// a pair with fewer than two components stays (0, 0): "1,2;5;3,4" gives [(1,2), (0,0), (3,4)].
    /// </summary>
    public static Vector2[] XmlGetPosArray(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return new Vector2[]{};
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return new Vector2[] {};
        }

        string[] temps = val.Split(';');
        Vector2[] Vector2s = new Vector2[temps.Length];

        int index = 0;
        foreach (var e in temps)
        {
            string[] vals = e.Split(',');
            if (vals.Length >= 2)
            {
                float xx = 0f;
                float.TryParse(vals[0], out xx);
                float yy = 0f;
                float.TryParse(vals[1], out yy);
                Vector2s[index] = new Vector2(xx, yy);
            }

            // The index advances for every piece, including skipped ones, so each vector stays at
            // the position of its pair.
            index++;
        }

        return Vector2s;
    }

    /// <summary>
    /// Same parsing as XmlGetPosArray, but short pairs are dropped rather than left as zero:
    /// "1,2;5;3,4" gives [(1,2), (3,4)].
    /// </summary>
    public static List<Vector2> XmlGetPosList(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return new List<Vector2>();
        }

        string val = string.Empty;
        if(AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return new List<Vector2>();
        }

        string[] temps = val.Split(';');
        List<Vector2> Vector2s = new List<Vector2>();

        int index = 0;
        foreach (var e in temps)
        {
            string[] vals = e.Split(',');
            if (vals.Length >= 2)
            {
                float xx = 0f;
                float.TryParse(vals[0], out xx);
                float yy = 0f;
                float.TryParse(vals[1], out yy);
                Vector2s.Add(new Vector2(xx, yy));
            }

            index++;
        }

        return Vector2s;
    }

    /// <summary>
    /// Adds key="val" to the element currently open in the writer. XmlTextWriter requires
    /// attributes to be written before any child content of that element.
    /// </summary>
    public static void AddXmlElement(XmlTextWriter writer, string key, string val)
    {
        writer.WriteStartAttribute(key);
        writer.WriteString(val);
        writer.WriteEndAttribute();
    }

    /// <summary>
    /// Joins items with ',' through ToString, so [1, 2, 3] becomes "1,2,3" and an empty list writes
    /// an empty attribute.
    /// </summary>
    public static void AddXmlArray(XmlTextWriter writer, string key, IList valList)
    {
        string val = string.Empty;
        for(int i = 0; i < valList.Count; ++i)
        {
            val += valList[i].ToString();
            if(i < valList.Count - 1)
            {
                val += ",";
            }
        }

        AddXmlElement(writer, key, val);
    }

    /// <summary>
    /// Writes a child element &lt;key&gt;val&lt;/key&gt; rather than an attribute.
    /// </summary>
    public static void AddXmlTagElement(XmlTextWriter writer, string key, string val)
    {
        writer.WriteStartElement(key);
        writer.WriteValue(val);
        writer.WriteEndElement();
    }

    /// <summary>
    /// Uses the same ',' separator that XmlTagGetIntArray and XmlTagGetFloatArray split on, so [4,
    /// 5] written as &lt;key&gt;4,5&lt;/key&gt; reads back as [4, 5].
    /// </summary>
    public static void AddXmlTagArray(XmlTextWriter writer, string key, IList valList)
    {
        string val = string.Empty;
        for (int i = 0; i < valList.Count; ++i)
        {
            val += valList[i].ToString();
            if (i < valList.Count - 1)
            {
                val += ",";
            }
        }

        AddXmlTagElement(writer, key, val);
    }

    /// <summary>
    /// SelectSingleNode treats key as an XPath expression relative to element, so a plain name
    /// finds the first child with that name. InnerText joins all descendant text, and a missing or
    /// empty node yields -1.
    /// </summary>
    public static int XmlTagGetInt(XmlElement element, string key)
    {
        XmlNode keyAttribute = element.SelectSingleNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return -1;
        }

        string val = keyAttribute.InnerText;

        if (string.IsNullOrEmpty(val))
        {
            return -1;
        }

        int intVal = 0;
        int.TryParse(val, out intVal);

        return intVal;
    }

    /// <summary>
    /// Unlike XmlGetStr there is no "-1" check: a tag holding "-1" comes back as that string. A
    /// missing tag gives null and an empty tag gives "".
    /// </summary>
    public static string XmlTagGetStr(XmlElement element, string key)
    {
        XmlNode keyAttribute = element.SelectSingleNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return null;
        }

        string val = keyAttribute.InnerText;

        return val;
    }

    /// <summary>
    /// Float version of XmlTagGetInt, with the same -1 fallbacks and 0 on unparseable text.
    /// </summary>
    public static float XmlTagGetFloat(XmlElement element, string key)
    {
        XmlNode keyAttribute = element.SelectSingleNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return -1;
        }

        string val = keyAttribute.InnerText;
        if (string.IsNullOrEmpty(val))
        {
            return -1;
        }

        float fval = 0f;
        float.TryParse(val, out fval);

        return fval;
    }

    /// <summary>
    /// Tag arrays split on ',' whereas the attribute arrays split on ';'; "3,,5" gives [3, 0, 5].
    /// </summary>
    public static int[] XmlTagGetIntArray(XmlElement element, string key)
    {
        XmlNode keyAttribute = element.SelectSingleNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return new int[] { };
        }

        string val = keyAttribute.InnerText;

        if (string.IsNullOrEmpty(val))
        {
            return new int[] { };
        }

        string[] temps = val.Split(',');
        int[] intA = new int[temps.Length];
        for (int i = 0; i < temps.Length; ++i)
        {
            int intVal = 0;
            int.TryParse(temps[i], out intVal);
            intA[i] = intVal;
        }
        return intA;
    }

    /// <summary>
    /// Float counterpart of XmlTagGetIntArray: "1.5,x" gives [1.5, 0].
    /// </summary>
    public static float[] XmlTagGetFloatArray(XmlElement element, string key)
    {
        XmlNode keyAttribute = element.SelectSingleNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return new float[] { };
        }

        string val = keyAttribute.InnerText;

        if (string.IsNullOrEmpty(val))
        {
            return new float[] { };
        }

        string[] temps = val.Split(',');
        float[] floats = new float[temps.Length];
        for (int i = 0; i < temps.Length; ++i)
        {
            float floatVal = 0f;
            float.TryParse(temps[i], out floatVal);
            floats[i] = floatVal;
        }
        return floats;
    }

    /// <summary>
    /// Pairs are split on ';' and components on ','. Components are parsed as integers before
    /// conversion, so "1.5,2" gives (0, 2), and short pairs stay (0, 0).
    /// </summary>
    public static Vector2[] XmlTagGetPosArray(XmlElement element, string key)
    {
        XmlNode keyAttribute = element.SelectSingleNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return new Vector2[] { };
        }

        string val = keyAttribute.InnerText;

        if (string.IsNullOrEmpty(val))
        {
            return new Vector2[] { };
        }

        string[] temps = val.Split(';');
        Vector2[] Vector2s = new Vector2[temps.Length];

        int index = 0;
        foreach (var e in temps)
        {
            string[] vals = e.Split(',');
            if (vals.Length >= 2)
            {
                int xx = 0;
                int.TryParse(vals[0], out xx);
                int yy = 0;
                int.TryParse(vals[1], out yy);
                Vector2s[index] = new Vector2(xx, yy);
            }

            index++;
        }

        return Vector2s;
    }


    /// <summary>
    /// A missing attribute returns null rather than an empty list, and "-1" returns an empty list.
    /// Any other text is split on ';' without parsing, so an empty attribute yields one empty
    /// string and "a;;b" gives ["a", "", "b"].
    /// </summary>
    public static List<string> XmlGetStrList(XmlElement element, string key)
    {
        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return null;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        List<string> stringList = new List<string>();
        if (val == "-1")
            return stringList;

        string[] temps = val.Split(';');
        for (int i = 0; i < temps.Length; ++i)
        {
            stringList.Add(temps[i]);
        }
        return stringList;
    }

    /// <summary>
    /// The result is never null: a missing or empty attribute gives an empty list, and "7;x" gives
    /// [7, 0].
    /// </summary>
    public static List<int> XmlGetIntList(XmlElement element, string key)
    {
        List<int> intA = new List<int>();

        XmlAttribute keyAttribute = element.GetAttributeNode(key);
        if (null == keyAttribute)
        {
            Debug.LogError("Xml error : cannot find key " + key);
            return intA;
        }

        string val = string.Empty;
        if (AESEncryptValue)
        {
            val = AES.AESDecrypt(keyAttribute.Value, password);
        }
        else
        {
            val = keyAttribute.Value;
        }

        if (string.IsNullOrEmpty(val))
        {
            return intA;
        }

        string[] temps = val.Split(';');
        for (int i = 0; i < temps.Length; ++i)
        {
            int intVal = 0;
            int.TryParse(temps[i], out intVal);
            intA.Add(intVal);
        }
        return intA;
    }
}
