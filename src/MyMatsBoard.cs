/*
 * Shows the player's owned materials for the current cafe through the Board base class. A per-type
 * map lets a purchase update one count in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MyMatsBoard : Board {
    public CafeMng cafeMng;
    
    private readonly List<MaterialUI> mats = new List<MaterialUI>();
    private readonly Dictionary<MaterialType, MaterialUI> items = new Dictionary<MaterialType, MaterialUI>();
    public const string prefabPath = "prefab/matshop/PagesMymat";

    public void Load(int last = -1)
    {
        // Only materials the inventory returns for this cafe get an entry; last is passed through
        // to the base Load.
        mats.Clear();
        items.Clear();
        
        Singleton<MaterialMng>.Instance.ForEach(cafeMng.curCafe.type, meta => {
            var info = Singleton<InventoryMng>.Instance.Value.Get(meta.Type);
            if (info != null)
            {
                var mu = MaterialUI.BuildDiffCnt(info);
                mats.Add(mu);
                items.Add(meta.Type, mu);
            }
        });

        var gos = mats.Select(go => go.gameObject);

        Load(gos.ToArray(), prefabPath, 10f, 10f, null, last);
    }

    public void Buy(MaterialType type)
    {
        // A type already shown only has its count text refreshed. A new type rebuilds the whole
        // board, passing the type value as last.
        if (items.ContainsKey(type))
        {
            // Update
            items[type].GetComponentInChildren<UnityEngine.UI.Text>(true).text = items[type].info.Cnt + "";
        }
        else
        {
            Close();
            Load((int)type);
        }
    }

    public override void Close()
    {
        base.Close();
        mats.Clear();
        items.Clear();
    }
}
