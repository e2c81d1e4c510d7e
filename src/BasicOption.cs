/*
 * Holds one named option value in memory and converts it to and from the all-string XMLObject
 * form. The type tag "float", "bool" or "int" picks the parser, and any other tag keeps the text
 * as a string.
 */
using UnityEngine;


// basic option, useful for in-game use
public class BasicOption  {

    //content of the option
    public string objectName;
    public object objectContent;

    // option constructor
    public BasicOption(string name, object content)
    {
        this.objectName = name;
        this.objectContent = content;
    }

    public BasicOption(XMLObject obj)
    {
        this.objectName = obj.objectName;
        if(obj.objectType.Equals("float"))
        {
            // float.Parse throws on text it cannot read, so the exception leaves this constructor.
            this.objectContent = float.Parse(obj.objectContent);
        }
        else if (obj.objectType.Equals("bool"))
        {
            this.objectContent = bool.Parse(obj.objectContent);
        }
        else if (obj.objectType.Equals("int"))
        {
            this.objectContent = int.Parse(obj.objectContent);
        }
        else
        {
            this.objectContent = obj.objectContent;
        }
    }



    /// <summary>
    /// The type checks match the constructor's tags, so a float, bool or int written here reads
    /// back with the same type. Anything else is saved under "string" and comes back as its
    /// ToString text.
    /// </summary>
    public XMLObject convert()
    {
        if (this.objectContent is float)
        {
            return new XMLObject(this.objectName, "float", ((float)this.objectContent).ToString());
        }
        else if (this.objectContent is bool)
        {
            return new XMLObject(this.objectName, "bool", ((bool)this.objectContent).ToString());
        }
        else if (this.objectContent is int)
        {
            return new XMLObject(this.objectName, "int", ((int)this.objectContent).ToString());
        }

        return new XMLObject(this.objectName, "string", this.objectContent.ToString());
    }
};
