/*
 * Plain data holders for in-app purchase records: DDIAPItem carries one purchase's type, goods id,
 * key, receipt and order id, and DDIAPUserHistory groups an array of them under a uid.
 */
using System;

using UnityEngine;

[Serializable]
public class DDIAPItem {
    public int Type {
        get;
        set;
    }

    public int GoodsID {
        get;
        set;
    }

    public string IapKey {
        get;
        set;
    }

    public string Receipt {
        get;
        set;
    }
    public string OrderID {
        get;
        set;
    }
}
public class DDIAPUserHistory {
    public int uid {
        get;
        set;
    }
    public DDIAPItem[] items {
        get;
        set;
    }
}
