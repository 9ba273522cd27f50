/*
 * Tracks which evolution status effects a creature carries and keeps them in sync with a byte list
 * stored in the creature's ZDO under ZDO_DATA_NAME. Awake caches the ZDO and the status-effect
 * manager. Update then polls each frame until evolutions exist locally or stored bytes are found,
 * and replays those bytes as status effects. New evolutions go through AddEvolution, and
 * FinalizeEvolutions writes the set back as one ID byte per evolution. BuildEvolutionsNameString
 * renders the set as colored rich-text names, with major evolutions first.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

namespace RampantEvolution
{
    public class RAComponent : MonoBehaviour
    {
        static public readonly string ZDO_DATA_NAME = "RA_data";
        public HashSet<SE_RAEvolution> Evolutions = new HashSet<SE_RAEvolution>();
        public string EvolutionsString = "";
        ZDO MyZDO;
        SEMan SEM;
        byte[] EvoData;

        void Awake()
        {
            // Null when the object has no BaseAI; Update then never loads stored data.
            MyZDO = gameObject.GetComponent<BaseAI>()?.m_nview.GetZDO();
            SEM = gameObject.GetComponent<Character>().GetSEMan();
        }

        void Update()
        {
            // Polling stops once evolutions were added here or stored bytes were read, so a
            // locally built set is not replaced by ZDO data. While the ZDO holds no data, EvoData
            // stays null and the check repeats every frame.
            if (MyZDO == null || Evolutions.Count > 0 || EvoData != null)
                return;
            EvoData = MyZDO.GetByteArray(ZDO_DATA_NAME);
            if (EvoData != null)
                SetEvolutionData(EvoData);
        }

        public bool HasZDOEvoData()
        {
            return MyZDO.GetByteArray(ZDO_DATA_NAME) != null;
        }

        /// <summary>
        /// A candidate passes only if CanAdd accepts the creature, its level lies within
        /// MinLevel..MaxLevel (0 on either bound means no bound), its cost is at most maxcost and
        /// its weight is positive. Example: MinLevel 2, MaxLevel 0, cost 2, maxcost 3 lets a level
        /// 3 creature through but not a level 1 one.
        /// </summary>
        static public List<SE_RAEvolution> GetEvolutionOptions(Character c, bool major, int maxcost)
        {
            if (major)
            {
                return Plugin.MajorEvolutions.Where(e => {
                    if (e.CanAdd(c) &&
                        (e.MinLevel.Value == 0 || e.MinLevel.Value <= c.m_level) &&
                        (e.MaxLevel.Value == 0 || e.MaxLevel.Value >= c.m_level) &&
                        e.EvolutionCost.Value <= maxcost && e.SelectionWeight.Value > 0)
                        return true;
                        return false;
                    }).ToList<SE_RAEvolution>();
            } else
            {
                return Plugin.MinorEvolutions.Where(e => {
                    if (e.CanAdd(c) &&
                        (e.MinLevel.Value == 0 || e.MinLevel.Value <= c.m_level) &&
                        (e.MaxLevel.Value == 0 || e.MaxLevel.Value >= c.m_level) &&
                        e.EvolutionCost.Value <= maxcost && e.SelectionWeight.Value > 0)
                        return true;
                    return false;
                }).ToList<SE_RAEvolution>();
            }
        }
        public byte[] GetEvolutionData()
        {
            // Sized to the whole set; null entries are skipped, so their slots stay 0, and
            // SetEvolutionData ignores 0 on load.
            byte[] evodat = new byte[Evolutions.Count];
            int idx = 0;

            foreach (var evo in Evolutions)
                if (evo)
                    evodat[idx++] = evo.EvolutionID;

            return evodat;
        }
        /// <summary>
        /// With rebuild true the set is saved and the name string rebuilt at once; otherwise
        /// FinalizeEvolutions must be called after adding.
        /// </summary>
        public SE_RAEvolution AddEvolution(string evoname, bool rebuild = false)
        {
            SE_RAEvolution evo = SEM.AddStatusEffect(evoname) as SE_RAEvolution;
            if (!evo) 
                Plugin.Log.LogError("Couldn't add evolution "+evoname);
            else
            {
                Evolutions.Add(evo);
                if (rebuild)
                    FinalizeEvolutions();
            }

            return evo;
        }

        public void SetEvolutionData(byte[] data)
        {
            // Each byte indexes AllEvolutions by evolution ID; 0 and any value at or past the list
            // count are skipped. The cast can yield null, which BuildEvolutionsNameString later
            // logs and skips.
            foreach (byte dat in data)
                if (dat < Plugin.AllEvolutions.Count && dat > 0)
                    Evolutions.Add(SEM.AddStatusEffect(Plugin.AllEvolutions[dat]) as SE_RAEvolution);
            BuildEvolutionsNameString();
        }

        public void FinalizeEvolutions()
        {
            // EvoData is set before the ZDO write, so Update sees data and will not reload it.
            EvoData = GetEvolutionData();
            MyZDO.Set(ZDO_DATA_NAME, EvoData);
            BuildEvolutionsNameString();
        }

        /// <summary>
        /// Sort order: non-null before null, majors before minors, then higher NameOrderPriority
        /// first. Example: two minors with priorities 255 and 0 sort as 255, then 0.
        /// </summary>
        int EvoComparer(SE_RAEvolution a, SE_RAEvolution b)
        {
            if (!a && b)
                return 1;
            if (a && !b)
                return -1;
            if (a.IsMajor == b.IsMajor)
            {
                if (a.NameOrderPriority == b.NameOrderPriority)
                    return 0;
                if (a.NameOrderPriority < b.NameOrderPriority)
                    return 1;
                return -1;
            }
            if (a.IsMajor)
                return -1;
            return 1;
        }
        public void BuildEvolutionsNameString()
        {
            StringBuilder sb = new StringBuilder();
            List<SE_RAEvolution> sortedList = Evolutions.ToList();

            sortedList.Sort(EvoComparer);
            foreach (var e in sortedList)
            {
                if (!e)
                {
                    Plugin.Log.LogError("Found null in Evolution list!");
                    continue;
                }
                // Each entry becomes "<color=#RRGGBB>Name</color> " with a trailing space, using
                // Unity rich-text tags.
                sb.Append("<color=#");
                sb.Append(e.Color);
                sb.Append(">");
                sb.Append(e.DisplayName);
                sb.Append("</color> ");
            }
            EvolutionsString = sb.ToString();
        }
    }
}
