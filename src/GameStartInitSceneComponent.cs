/*
 * Opens the start view whose type name is stored in the serialized viewType string. A private
 * helper lists the short names of the direct BaseWindow subclasses in BaseWindow's assembly,
 * leaving out the framework base window types.
 */
using System.Collections.Generic;
using VallezaFramework;
using UnityEngine;

public class GameStartInitSceneComponent : SceneComponent
{
    [SerializeField] public string viewType;
    
    public override void StartComponent()
    {
        // Type.GetType returns null if the name cannot be resolved, and ShowView then receives
        // null.
        var type =  System.Type.GetType(viewType);
        ShowView(type);
    }

    private IEnumerable<string> GetViewListOfBaseWindow()
    {
        var types = typeof(BaseWindow).Assembly.GetTypes();
        var viewTypeList = new List<string>();
        foreach (var type in types)
        {
            // Only direct subclasses pass the BaseType check, so a window derived through an
            // intermediate class is not listed.
            if (type.BaseType == typeof(BaseWindow) && type != typeof(BaseWindow)
               && type != typeof(BaseWindowGenerateScripts)
               && type != typeof(BaseWindowTemplate) && type != typeof(ChildBaseWindow) && type !=
               typeof(SingletonBaseWindow<>))
                viewTypeList.Add(type.Name);
        }

        return viewTypeList;
    }


    public override void EndComponent()
    {
      
    }
}
