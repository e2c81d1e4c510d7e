using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(OptionWrapper))]
public class OptionStorage : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts can reach it only after this object has woken.
    /// </summary>
    public static OptionStorage optionStorage;

    public bool UseXML=false;

    protected OptionWrapper wrapper;
    protected List<BasicOption> options;


    private void Awake()
    {
        optionStorage = this;
        options = new List<BasicOption>();
    }

    //Inits the storage, sets the wrapper instance and loads the content
	void Start () {
        wrapper = OptionWrapper.optionWrapper;
        loadOptions();
    }

    //saves all options stored in the list down to either playerperfs or a xml file
    public void SaveOptions()
    {
        if (UseXML)
        {
            // Saving and loading run as coroutines that finish before their single yield, so
            // results are ready right after the call on the same frame.
            StartCoroutine(HandleXMLSaving());
        }
        else
        {
            StartCoroutine(HandlePlayerPrefSaving());
        }
    }

    //loads all options stored in either the playerpreferences or xml file into a list of options
    public void loadOptions()
    {
        if (UseXML)
        {
            StartCoroutine(HandleXMLLoading());
        }
        else
        {
            StartCoroutine(HandlePlayerPrefLoading());
        }
    }

    #region saving-loading-unpacking

    //########################################################
    //Getters and Setters

    //returns an object if the otion is found, recommended byt not really of much use case based
    public object getOptionWithName(string name)
    {
        // Returns the first match by exact, case-sensitive name; duplicates after the first are
        // ignored.
        BasicOption result = options.Find((BasicOption option) => option.objectName.Equals(name));
        if (result != null)
        {
            return result.objectContent;
        }
        return null;
    }

    //wrapper for getOptionWithName that returns a bool
    public bool getBoolFromName(string name)
    {
        object result = getOptionWithName(name);
        if (result != null)
        {
            // Throws InvalidCastException if the stored content is not a boxed bool.
            return (bool)result;
        }
        return false;
    }

    //wrapper for getOptionWithName that returns a float, 
    //if no result is found -1 is returned
    public float getFloatFromName(string name)
    {
        object result = getOptionWithName(name);
        if (result != null)
        {
            // Unboxing needs an exact float; an option stored as int throws here.
            return (float)result;
        }
        return -1;
    }

    //wrapper for getOptionWithName that returns a int, 
    //if no result is found -1 is returned
    public int getIntFromName(string name)
    {
        object result = getOptionWithName(name);
        if (result != null)
        {
            return (int)result;
        }
        return -1;
    }

    //finds an option and updates the content
    public bool updateOptionWithName(string name, object value)
    {
        BasicOption result = options.Find((BasicOption option) => option.objectName.Equals(name));
        if (result != null)
        {
            // Only existing names are updated; unknown names are not added and false is returned.
            result.objectContent = value;
            return true;
        }
        return false;
    }

    //Wrapper
    public bool updateBoolWithName(string name, bool value)
    {
        return updateOptionWithName(name, value);
    }

    //updates the float with the given name to the value, 
    public bool updateFloatWithName(string name, float value)
    {
        return updateOptionWithName(name, value);
    }

    //updates the int with the given name to the value, 
    public bool updateIntWithName(string name, int value)
    {
        return updateOptionWithName(name, value);
    }

    //########################################################
    //Saving-Loading

    //saves the given option to playerpreferences, need to call playerpref.save() after this
    private void saveToPlayerPref(BasicOption option)
    {
        // Values of any other type, such as strings, are skipped and not saved.
        if (option.objectContent.GetType() == typeof(float))//floats
        {
            PlayerPrefs.SetFloat(option.objectName, (float)option.objectContent);
        }
        else if (option.objectContent.GetType() == typeof(int))//int
        {
            PlayerPrefs.SetInt(option.objectName, (int)option.objectContent);
        }
        else if (option.objectContent.GetType() == typeof(bool))//bool
        {
            // Bools are stored as 1 or 0, matching the reads in HandlePlayerPrefLoading.
            PlayerPrefs.SetInt(option.objectName, (bool)option.objectContent ? 1 : 0);
        }
    }

    //writes all options into xml
    private IEnumerator HandleXMLSaving()
    {
        List<XMLObject> xmlData = new List<XMLObject>();
        foreach (BasicOption option in options)
        {
            xmlData.Add(option.convert());
        }
        
        wrapper.Save(xmlData);
        yield return null;
    }
    
    //reads the xml file and adds its content to a options list
    private IEnumerator HandleXMLLoading()
    {
        List<XMLObject> xmlData = wrapper.getAllData();
        if (xmlData != null)
        {
            // An empty file keeps the previous list because getAllData returns null for it.
            options = new List<BasicOption>();
            foreach (XMLObject option in xmlData)
            {
                options.Add(new BasicOption(option));
            }
        }
        yield return null;
    }


    //stores all options to playerprefs, used when no xml is set in the inspector
    private IEnumerator HandlePlayerPrefSaving()
    {
        foreach (BasicOption option in options)
        {
            saveToPlayerPref(option);
        }
        PlayerPrefs.Save();
        yield return null;
    }

    //loads the options from player preferences or if none are found, sets default values
    private IEnumerator HandlePlayerPrefLoading()
    {
        // Rebuilds the whole list; defaults are used for keys not yet in PlayerPrefs.
        options = new List<BasicOption>();

        //screenshake
        options.Add(new BasicOption("Screenshake", PlayerPrefs.GetInt("Screenshake",1)==0?false:true));
        options.Add(new BasicOption("Screenshake Strength", PlayerPrefs.GetFloat("Screenshake Strength",2)));

        //camera
        options.Add(new BasicOption("Camera LA", PlayerPrefs.GetInt("Camera LA",1)==0?false:true));
        // No default is given, so a missing key reads as 0.
        options.Add(new BasicOption("Camera LA Strength", PlayerPrefs.GetFloat("Camera LA Strength")));//leave this to possibly trigger default conditions

        //Input Type 1
        options.Add(new BasicOption("Input Type 1", PlayerPrefs.GetInt("Input Type 1",1)));
        options.Add(new BasicOption("Invert Axis 1", PlayerPrefs.GetInt("Invert Axis 1",0)==0 ? false : true));
        options.Add(new BasicOption("Directional Input 1", PlayerPrefs.GetInt("Directional Input 1",0)==0 ? false : true));

        //Input Type 2
        options.Add(new BasicOption("Input Type 2", PlayerPrefs.GetInt("Input Type 2",1)));
        options.Add(new BasicOption("Invert Axis 2", PlayerPrefs.GetInt("Invert Axis 2",0)==0 ? false : true));
        options.Add(new BasicOption("Directional Input 2", PlayerPrefs.GetInt("Directional Input 2",0)==0 ? false : true));

        //Clouds
        options.Add(new BasicOption("Clouds", PlayerPrefs.GetInt("Clouds",1)==0 ? false : true));
        
        //prevent tipping over
        options.Add(new BasicOption("Prevent Tipping", PlayerPrefs.GetInt("Prevent Tipping",0) == 0 ? false : true));

        //instructions
        options.Add(new BasicOption("Instruction", PlayerPrefs.GetInt("Instruction",0)));

        yield return null;
    }
    #endregion
};
