/*
 * Loads a tab-separated table from Resources into a static list and hands out random subsets of
 * it. Init skips the header line, parses each row into a MoviceConfig and drops rows whose
 * DisappearID is already listed. GetConfig picks the requested number of entries with distinct
 * DisappearIDs. Exit empties the list, so Init must run before GetConfig and again after Exit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace CSharpProject
{
    public class MoviceConfig
    {
        public int DisappearID;//消失ID
        public int ActorName;//角色名字ID
        public string ActorRealName;//角色真名
        public string ActorIcon;//角色图标（最小圆头像）
        public int ScriptId;//剧本ID
        public string RealName;//剧本名
        public string ScriptIcon;//剧本图片

        public MoviceConfig(string []config)
        {
            // A row needs exactly seven columns, or every field keeps its default; an unparsable
            // number becomes 0, e.g. "abc" in the first column gives DisappearID 0.
            if(config == null || config.Length != 7)
            {
                return;
            }

            int temp = 0;

            this.DisappearID = int.TryParse(config[0], out temp) ? temp : 0;
            temp = 0;
            this.ActorName = int.TryParse(config[1], out temp) ? temp : 0;
            this.ActorRealName = config[2];
            this.ActorIcon = config[3];
            temp = 0;
            this.ScriptId = int.TryParse(config[4], out temp) ? temp : 0;
            this.RealName = config[5];
            this.ScriptIcon = config[6];
        }

        public override string ToString()
        {
            return string.Format("DisappearID : {0} ,ActorName : {1} ,ActorRealName : {2} ,ActorIcon : {3} ,ScriptId : {4} ,RealName : {5} ,ScriptIcon : {6}"
                ,DisappearID,ActorName,ActorRealName,ActorIcon,ScriptId,RealName,ScriptIcon);
        }
    }

    public class GameConfig
    {
        private static List<MoviceConfig> _Configs = new List<MoviceConfig>();

        public static void Init()
        {
            TextAsset txtAsset = Resources.Load<TextAsset>("GameConfig/Config");
            string text = Encoding.Default.GetString(txtAsset.bytes);
            Logger.Log(text);
            using (StringReader sr = new StringReader(text))
            {
                string line;
                int lineIndex = 0;
                while ((line = sr.ReadLine()) != null)
                {
                    // lineIndex skips only the first line, which is a header.
                    if (lineIndex != 0)
                    {
                        // Trim also strips edge tabs, so a row with an empty first or last column
                        // ends up with six columns and parses to all defaults.
                        var configSting = line.Trim().Split(new string[] { "\t"}, System.StringSplitOptions.None);
                        var item = new MoviceConfig(configSting);
                        // The first row with a given DisappearID wins; rows that failed to parse
                        // all share DisappearID 0, so only the first of them is kept.
                        if(_Configs.Any(con => { return con.DisappearID == item.DisappearID; }))
                        {
                            lineIndex++;
                            continue;
                        }
                        _Configs.Add(item);
                    }
                    lineIndex++;
                }
            }
        }

        public static List<MoviceConfig> GetConfig(int count)
        {
            List<MoviceConfig> list = new List<MoviceConfig>();
            if(count > _Configs.Count)
            {
                Tips.Show("不可超过：" + _Configs.Count + " 个");
                return list;
            }
            for(int i = 0; i < count; i++)
            {
                var temp = GetRandmoMoviceConfig();
                // Redraws until the pick's DisappearID is new to the list; because Init keeps IDs
                // unique and count is at most the list size, an unused entry always remains.
                while (list.Any(item => {
                    return item.DisappearID == temp.DisappearID;
                }))
                {
                    temp = GetRandmoMoviceConfig();
                }
                list.Add(temp);
            }
            return list;
        }

        private static MoviceConfig GetRandmoMoviceConfig()
        {
            return _Configs[Random.Range(0, _Configs.Count)];
        }

        public static void Exit()
        {
            _Configs.Clear();
        }
    }
}
