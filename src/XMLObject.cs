using UnityEngine;
using System;
using System.Xml.Serialization;


//Data that can be written and read from xml only works if XMLObject isnt extended
[Serializable]
[XmlRoot("StreamingData")]
public class XMLObject
{
    public string objectName;
    public string objectType, objectContent;

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor.
    /// </summary>
    public XMLObject() //default constructor
    {
        objectName="name";
        objectType="type";
        objectContent="content";
    }

    public XMLObject(string name, string type, string content)
    {
        objectName = name;
        objectType = type;
        objectContent = content;
    }
}
