// Stand-in for the PListManager script: hands property lists on to plist-cil and returns them as
// a Hashtable whose "Root" entry holds the root (dictionaries as Hashtable, arrays as ArrayList).
using System;
using System.Collections;
using System.IO;
using System.Text;
using Claunia.PropertyList;

public class PListManager
{
    public static bool ParsePListFile(string xmlFile, ref Hashtable plist)
    {
        if (!File.Exists(xmlFile)) return false;
        return parse(File.ReadAllBytes(xmlFile), ref plist);
    }

    public static bool ParsePList(string xmlText, ref Hashtable plist)
    {
        if (string.IsNullOrEmpty(xmlText)) return false;
        return parse(Encoding.UTF8.GetBytes(xmlText), ref plist);
    }

    static bool parse(byte[] bytes, ref Hashtable plist)
    {
        object root;
        try
        {
            root = convert(PropertyListParser.Parse(bytes));
        }
        catch (Exception)
        {
            return false;
        }
        if (root == null) return false;
        if (plist == null) plist = new Hashtable();
        plist["Root"] = root;
        return true;
    }

    static object convert(NSObject value)
    {
        NSDictionary dict = value as NSDictionary;
        if (dict != null)
        {
            Hashtable table = new Hashtable();
            foreach (var entry in dict) table[entry.Key] = convert(entry.Value);
            return table;
        }
        NSArray array = value as NSArray;
        if (array != null)
        {
            ArrayList list = new ArrayList();
            foreach (NSObject item in array) list.Add(convert(item));
            return list;
        }
        NSNumber number = value as NSNumber;
        if (number != null)
        {
            if (number.isBoolean()) return number.ToBool();
            if (number.isInteger()) return number.ToInt();
            return number.floatValue();
        }
        NSString text = value as NSString;
        if (text != null) return text.Content;
        NSDate date = value as NSDate;
        if (date != null) return date.Date;
        NSData data = value as NSData;
        if (data != null) return data.Bytes;
        return value == null ? null : value.ToObject();
    }
}
