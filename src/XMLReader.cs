using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class XMLReader : MonoBehaviour 
{
	public Dictionary<string, UnityScript.Lang.Array> birdDictionary;
	//Constructor
	public XMLReader (){
		birdDictionary = new Dictionary<string, UnityScript.Lang.Array>();
	}
	//Runs at beginning of game, compiles dictionary with text file
	public virtual void  Start (){
		ReadXMLToArraySets();
		((GoalControl)GetComponent(typeof(GoalControl))).LoadFullGoalSet(birdDictionary);
		((GuideGUI)GetComponent(typeof(GuideGUI))).LoadGuidePages(birdDictionary);
	}
	//Reads XML to Dictionary
	public virtual void  ReadXMLToArraySets (){
		XmlDocument doc = new XmlDocument();
		TextAsset bindata = (TextAsset)Resources.Load("birdCatalog") ;
        XmlTextReader textReader = new XmlTextReader (new StringReader(bindata.text));
        // A null resolver stops external entities or DTDs from being fetched while reading the
        // bundled catalogue.
        textReader.XmlResolver = null ;
        while(textReader.Read())
        {
            // Only start "bird" elements count: an end element has the same Name but no attributes.
            if(textReader.NodeType == XmlNodeType.Element && textReader.Name == "bird")
            {
            	string item = (textReader.GetAttribute ("name") as string) ;
            	string desc = (textReader.GetAttribute ("description") as string) ;
            	string shape = (textReader.GetAttribute ("shape") as string) ;
            	string texPath = (textReader.GetAttribute ("texture") as string) ;
            	Texture2D tex = Resources.Load(texPath) as Texture2D ;
            	// A duplicate bird name makes Dictionary.Add throw, which ends catalogue loading.
            	// Each value is {shape, description, texture}.
            	birdDictionary.Add(item, new object[]{shape, desc, tex}) ;
            }
        }
	}
}
