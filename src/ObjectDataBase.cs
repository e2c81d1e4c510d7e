using System.Collections.Generic;

//root of the xml file read and written by the OptionWrapper
public class ObjectDataBase
{
    public List<XMLObject> list = new List<XMLObject>();
}
