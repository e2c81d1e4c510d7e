using System.Collections.Generic;
using UnityEngine;

using System.Xml;//for writing and reading xml data
using System.Xml.Serialization;
using System.IO;

//This is a wrapper that reads all content from a given xml path
public class OptionWrapper : MonoBehaviour {
    /// <summary>
    /// Set after initXML, so the file is written before the instance is published.
    /// </summary>
    public static OptionWrapper optionWrapper;

    private ObjectDataBase data;//the xml content
    public string path = "Assets/Options/Options.xml";//the path to the xml file, note: only go forwards with /

    private void Awake()
    {
        initXML();
        optionWrapper = this;
        Load();
    }

    void Start () {
        

       
    }

    //Saves the databasefile (no checks for it being loaded!)
    public void Save()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ObjectDataBase));
        // FileMode.Create overwrites any existing file.
        FileStream stream = new FileStream(path, FileMode.Create);
        serializer.Serialize(stream, data);
        stream.Close();
    }

    //saves the databasefile and add new data (once again no check for loaded)
    public void Save(List<XMLObject> list)
    {
        data.list = list;
        Save();
    }

    //loads the xml file
    public void Load()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ObjectDataBase));
        FileStream stream = new FileStream(path, FileMode.Open);
        data = serializer.Deserialize(stream) as ObjectDataBase;
        stream.Close();
    }

    //Returns all data found in single XMLObject in a XMLOBject List
    public List<XMLObject> getAllData()
    {
        // An empty list is reported as null, which callers treat as nothing to load.
        if (data.list.Count == 0)
        {
            return null;
        }
        return data.list;
    }

    //initialize default path and default objects
    private void initXML()
    {
        // The default entries are written only when the file does not exist yet, so Load reads
        // earlier saved options.
        data = new ObjectDataBase();

        // set any default values here, but keep in mind you would need to save it (in most applications)
        data.list.Add(new XMLObject("option name", "type", "content"));
        data.list.Add(new XMLObject("option2 name", "type2", "content2"));
        if (!File.Exists(path))
            Save();
    }
}
