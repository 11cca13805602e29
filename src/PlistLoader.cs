/*
 * Loads a property-list config and publishes its "Root" dictionary in a static table that other
 * code reads. parsePlistByUrl chooses the source: with LOAD_FROM_RESOURCES it parses a bundled or
 * editor-local copy at once; otherwise a coroutine downloads the file, saves it to the persistent
 * data folder and parses that copy. On success it sends onLoadPlistComplete to the GameObject, and
 * either way the component destroys itself after one parse attempt.
 */
using System.IO;
using UnityEngine;

using System.Collections;

public class PlistLoader : MonoBehaviour, IDealloc
{
    private const string LOCAL_CONFIG_FOLDER = "/Users/norlevo/Dropbox/Public//";

    /// <summary>
    /// Static, so the parsed config outlives the loader component, which destroys itself after
    /// parsing.
    /// </summary>
    private static Hashtable _plistHashtable;

    private string _url;
    private string _fileName;
    private bool _isLoadPlist;

    /// <summary>
    /// Where downloads are saved and read back: the app's persistent data folder plus the file
    /// name.
    /// </summary>
    private string localDirectoryFile
    {
        get { return Application.persistentDataPath + "/" + _fileName; }
    }

    /// <summary>
    /// Path of the bundled config. In the editor it is a file in a fixed local folder if one
    /// exists, otherwise a .txt copy under the project's resources/config; on device it is a
    /// Resources path without an extension.
    /// </summary>
    private string localDropboxFile
    {
        get
        {
            if (Application.isEditor)
            {
                if (File.Exists(LOCAL_CONFIG_FOLDER + _fileName))
                {
                    return LOCAL_CONFIG_FOLDER + _fileName;
                }
                return Application.dataPath + "/resources/config/" + PathUtils.getNameWithoutExtensionByPath(_fileName) + ".txt";

            }
            return "config/" + PathUtils.getNameWithoutExtensionByPath((_fileName));
        }
    }

    /// <summary>
    /// Cleared by breakLoading; while it is false every parse attempt returns false and the table
    /// is left as it was.
    /// </summary>
    private bool _isEnable = true;

    public static Hashtable plistHashtable
    {
        get
        {
            return _plistHashtable;
        }
    }

    public void parsePlistByUrl(string url, string fileName)
    {
        _url = url;
        _fileName = fileName;
        // Reset so that the download coroutine fetches again for this request.
        _isLoadPlist = false;

        if (GameConstants.LOAD_FROM_RESOURCES)
        {
            loadFromResources();
            return;
        }

        loadFromURL();
    }

    public void dealloc()
    {
        _url = null;
        _fileName = null;
    }

    public void onDestroy()
    {
        dealloc();
    }

    public void breakLoading()
    {
        _isEnable = false;
    }

    private void loadFromResources()
    {
        parsePlist(true);
    }

    private void savePlist()
    {
        if (!GameConstants.SAVE_CONFIG_TO_RESOURCES)
        {
            return;
        }
        TextAsset res = (TextAsset)Resources.Load(_fileName);
        TextWriter tw = new StreamWriter(localDirectoryFile);
        tw.Write(res.text);
        tw.Close();
        parsePlist(false);
    }

    private void loadFromURL()
    {
        StartCoroutine(downloadPlist());
    }

    private IEnumerator downloadPlist()
    {
        if (!_isLoadPlist)
        {
            // The URL and file name are joined directly, so the URL must end with its separator.
            WWW www = new WWW(_url + _fileName);
            yield return www;

            // A failed download is only logged; the file saved by an earlier download is parsed.
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                File.Delete(localDirectoryFile);
                TextWriter tw = new StreamWriter(localDirectoryFile);
                tw.Write(www.text);
                tw.Close();
            }

            _isLoadPlist = true;
            parsePlist(false);

        }
    }

    private bool tryToParse()
    {
        if (!_isEnable)
        {
            return false;
        }

        // Parsed into a table of its own, so a failed parse keeps the list loaded before.
        Hashtable plistHashtable = new Hashtable();
            
        if (!PListManager.ParsePListFile(LOCAL_CONFIG_FOLDER + _fileName, ref plistHashtable))
        {
            return false;
        }
        _plistHashtable = (Hashtable)plistHashtable["Root"];
        SendMessage("onLoadPlistComplete");

        return true;
    }

    private bool tryToParse(bool isLoadLocalPath)
    {
        if (!_isEnable)
        {
            return false;
        }

        // Parsed into a table of its own, so a failed parse keeps the list loaded before.
        Hashtable plistHashtable = new Hashtable();

        string localPath = isLoadLocalPath ? localDropboxFile : localDirectoryFile;
        bool isParsed = false;
            
        // On device the local copy is loaded as a TextAsset from Resources; in the editor, and for
        // downloaded copies, a file on disk is parsed.
        if (!Application.isEditor && isLoadLocalPath)
        {
            TextAsset configAsset = (TextAsset)Resources.Load(localPath, typeof(TextAsset));
            isParsed = PListManager.ParsePList(configAsset.text, ref plistHashtable);
        }
        else
        {
            isParsed = PListManager.ParsePListFile(localPath, ref plistHashtable);
        }

        if (!isParsed)
        {
            return false;
        }
        // The config is the table stored under the "Root" key of the parsed result.
        _plistHashtable = (Hashtable)plistHashtable["Root"];
        SendMessage("onLoadPlistComplete");

       return true;
    }


    private void parsePlist(bool isLoadLocalPath)
    {
        tryToParse(isLoadLocalPath);
        // Destroy(this) removes only this component, whether or not parsing succeeded.
        Destroy(this);
    }


}
