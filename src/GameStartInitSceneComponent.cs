using System.Collections.Generic;
using VallezaFramework;
using UnityEngine;

public class GameStartInitSceneComponent : SceneComponent
{
    [SerializeField] public string viewType;
    
    public override void StartComponent()
    {
        var type =  System.Type.GetType(viewType);
        ShowView(type);
    }

    private IEnumerable<string> GetViewListOfBaseWindow()
    {
        var t = typeof(BaseWindow).Assembly.GetTypes();
        var viewTypeList = new List<string>();
        foreach (var VARIABLE in t)
        {
            if (VARIABLE.BaseType == typeof(BaseWindow) && VARIABLE != typeof(BaseWindow)
               && VARIABLE != typeof(BaseWindowGenerateScripts) && VARIABLE != typeof(BaseWindowGenerateScripts)
               && VARIABLE != typeof(BaseWindowTemplate) && VARIABLE != typeof(ChildBaseWindow) && VARIABLE !=
               typeof(SingletonBaseWindow<>))
                viewTypeList.Add(VARIABLE.Name);
        }

        return viewTypeList;
    }


    public override void EndComponent()
    {
      
    }
}
