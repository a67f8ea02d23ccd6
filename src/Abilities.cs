/*
 * Loads ability records from an XML text resource and hands them out by name.
 * AbilityContainer.Load deserializes the resource into Ability entries. AbilityLoader keeps the
 * result in one static container shared by all callers. Start fills the container, and getAbility
 * loads it itself if asked before Start has run.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class Ability {
    [XmlAttribute("name")]
    public string name;

    [XmlElement("Cost")]
    public int cost;
    [XmlElement("CanTargetSelf")]
    public bool canTargetSelf;
    [XmlElement("AOE")]
    public string aoe;
    [XmlElement("isRanged")]
    public bool isRanged;
    [XmlElement("Amount")]
    public int amount;
    [XmlElement("Duration")]
    public int duration;
    [XmlElement("Effect")]
    public string effect;
}

[XmlRoot("AbilityCollection")]
public class AbilityContainer {
    [XmlArray("Abilities")]
    [XmlArrayItem("Ability")]
    public List<Ability> abilities = new List<Ability>();

    public static AbilityContainer Load(string path) {
        TextAsset _xml = Resources.Load<TextAsset>(path);
        XmlSerializer serializer = new XmlSerializer(typeof(AbilityContainer));
        StringReader reader = new StringReader(_xml.text);
        XmlReaderSettings settings = new XmlReaderSettings();
        // DTDs are ignored and no resolver is set, so reading never fetches external entities or
        // schemas.
        settings.DtdProcessing = DtdProcessing.Ignore;
        settings.XmlResolver = null;
        XmlReader xmlReader = XmlReader.Create(reader, settings);
        AbilityContainer abilities = serializer.Deserialize(xmlReader) as AbilityContainer;
        reader.Close();
        return abilities;
    }
}

public class AbilityLoader : MonoBehaviour {

    public const string path = "abilities";
    static AbilityContainer ac;

    void Start() {
        ac = AbilityContainer.Load(path);
    }

    public static Ability getAbility(string abilityName) {
        if (ac == null) {
            ac = AbilityContainer.Load(path);
        }

        // Matching is exact and case-sensitive. A name not in the list gives index -1, and the
        // indexer then throws ArgumentOutOfRangeException.
        int index = ac.abilities.FindIndex(item => item.name.Equals(abilityName));

        return ac.abilities[index];
    }
}
