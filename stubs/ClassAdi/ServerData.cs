// Part of the stand-in for the data-access library's data server: one server is one plain XML
// file. This reads it whole; AdiDB answers every query from what it holds.
//
// <server>
//   <current well="Well A" run="1" pass="Main Pass" />
//   <run number="1" alias="Run 1" />
//   <record name="Depth Data" index="STD, ACTIVITY" well="true" run="true" description="true">
//     <variable name="GR" type="FLOAT_VARIABLE" format="" elements="0" />
//   </record>
//   <optionlist name="T/D Activity"><option>Drilling</option></optionlist>
//   <dataset well="Well A" run="1" record="Depth Data" description="Main Pass">
//     <bag name="Record Type" value="Depth Data" />
//     <row><value name="GR">42.5</value></row>
//   </dataset>
// </server>
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Quabetro.INSITE.ClassAdi
{
    internal class ServerData
    {
        internal class RecordDef
        {
            public string Name;
            public AdiBaseRecord.RecordIndexTypes IndexTypes;
            public bool WellFlag;
            public bool RunFlag;
            public bool DescriptionFlag;
            public List<VariableDef> Variables = new List<VariableDef>();
        }

        internal class VariableDef
        {
            public string Name;
            public AdiVariable.VariableType Type;
            public string Format;
            public int Elements;
        }

        internal class DataSetDef
        {
            public string Well;
            public int Run;
            public string Record;
            public string Description;
            public Dictionary<string, string> Bag = new Dictionary<string, string>();
            public List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>>();
        }

        public string CurrentWell;
        public string CurrentRun;
        public string CurrentPass;
        public Dictionary<int, string> RunAliases = new Dictionary<int, string>();
        public List<RecordDef> Records = new List<RecordDef>();
        public Dictionary<string, List<string>> OptionLists = new Dictionary<string, List<string>>();
        public List<DataSetDef> DataSets = new List<DataSetDef>();

        /// <summary>
        /// Reads a server file; null when it is missing or unreadable.
        /// </summary>
        public static ServerData Load(string path)
        {
            if (!File.Exists(path))
                return null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                return Read(doc.DocumentElement);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static ServerData Read(XmlElement root)
        {
            ServerData data = new ServerData();
            XmlElement current = root["current"];
            if (current != null)
            {
                data.CurrentWell = Attribute(current, "well");
                data.CurrentRun = Attribute(current, "run");
                data.CurrentPass = Attribute(current, "pass");
            }
            foreach (XmlElement run in root.GetElementsByTagName("run"))
            {
                data.RunAliases[int.Parse(run.GetAttribute("number"))] = run.GetAttribute("alias");
            }
            foreach (XmlElement record in root.GetElementsByTagName("record"))
            {
                RecordDef def = new RecordDef();
                def.Name = record.GetAttribute("name");
                def.IndexTypes = (AdiBaseRecord.RecordIndexTypes)Enum.Parse(typeof(AdiBaseRecord.RecordIndexTypes), record.GetAttribute("index"));
                def.WellFlag = record.GetAttribute("well") == "true";
                def.RunFlag = record.GetAttribute("run") == "true";
                def.DescriptionFlag = record.GetAttribute("description") == "true";
                foreach (XmlElement variable in record.GetElementsByTagName("variable"))
                {
                    VariableDef var = new VariableDef();
                    var.Name = variable.GetAttribute("name");
                    var.Type = (AdiVariable.VariableType)Enum.Parse(typeof(AdiVariable.VariableType), variable.GetAttribute("type"));
                    var.Format = variable.GetAttribute("format");
                    var.Elements = variable.HasAttribute("elements") ? int.Parse(variable.GetAttribute("elements")) : 0;
                    def.Variables.Add(var);
                }
                data.Records.Add(def);
            }
            foreach (XmlElement list in root.GetElementsByTagName("optionlist"))
            {
                List<string> options = new List<string>();
                foreach (XmlElement option in list.GetElementsByTagName("option"))
                {
                    options.Add(option.InnerText);
                }
                data.OptionLists[list.GetAttribute("name")] = options;
            }
            foreach (XmlElement set in root.GetElementsByTagName("dataset"))
            {
                DataSetDef def = new DataSetDef();
                def.Well = set.GetAttribute("well");
                def.Run = int.Parse(set.GetAttribute("run"));
                def.Record = set.GetAttribute("record");
                def.Description = set.GetAttribute("description");
                foreach (XmlElement bag in set.GetElementsByTagName("bag"))
                {
                    def.Bag[bag.GetAttribute("name")] = bag.GetAttribute("value");
                }
                foreach (XmlElement row in set.GetElementsByTagName("row"))
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    foreach (XmlElement value in row.GetElementsByTagName("value"))
                    {
                        values[value.GetAttribute("name")] = value.InnerText;
                    }
                    def.Rows.Add(values);
                }
                data.DataSets.Add(def);
            }
            return data;
        }

        private static string Attribute(XmlElement element, string name)
        {
            return element.HasAttribute(name) && element.GetAttribute(name).Length > 0 ? element.GetAttribute(name) : null;
        }

        public RecordDef FindRecord(string name)
        {
            return Records.Find(delegate(RecordDef r) { return r.Name == name; });
        }

        public string RunAlias(int number)
        {
            string alias;
            return RunAliases.TryGetValue(number, out alias) ? alias : number.ToString();
        }

        /// <summary>
        /// A run given as its alias or as its number's text.
        /// </summary>
        public bool RunMatches(int number, string run)
        {
            return run == number.ToString() || run == RunAlias(number);
        }

        /// <summary>
        /// The data sets whose parts equal the given non-empty parts.
        /// </summary>
        public List<DataSetDef> Match(string well, string run, string record, string description)
        {
            List<DataSetDef> found = new List<DataSetDef>();
            foreach (DataSetDef set in DataSets)
            {
                if (!string.IsNullOrEmpty(well) && set.Well != well) continue;
                if (!string.IsNullOrEmpty(run) && !RunMatches(set.Run, run)) continue;
                if (!string.IsNullOrEmpty(record) && set.Record != record) continue;
                if (!string.IsNullOrEmpty(description) && set.Description != description) continue;
                found.Add(set);
            }
            return found;
        }

        public AdiBaseRecord.RecordIndexTypes IndexOf(DataSetDef set)
        {
            RecordDef record = FindRecord(set.Record);
            return record == null ? 0 : record.IndexTypes;
        }
    }
}
