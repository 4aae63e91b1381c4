/*
 * Static helpers that walk a Transform hierarchy depth-first, root before children, either to find
 * objects by name or to push one change into every renderer below: a color, a float material
 * property, a shader or renderer visibility. The flash helpers combine these: they swap in the
 * flash shader, ease its _FlashI property, and restore the default shader when the easing
 * completes. Each later callback re-checks that the object still exists before touching it.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameObjectUtils {

    /// <summary>
    /// Both shaders are looked up once, when the class is first used; FlashFxOn applies the first
    /// for the length of a flash, and FlashFxOn and FlashFxOff both end on the second.
    /// </summary>
    protected static Shader GUIFlashShader = Shader.Find("JALVAVO/EVILGUI_MobileMask");
    protected static Shader GUIDefaultShader = Shader.Find("JALVAVO/EVILGUI_Mobile");

    /// <summary>
    /// Collects every transform in the hierarchy, root included, whose name starts with the prefix;
    /// the match is case-sensitive and results come in depth-first order.
    /// </summary>
    public static List<Transform> GetChildsWithNameStartWith(string startWithString, Transform root) {

        List<Transform> list = new List<Transform>();

        GetChildsWithNameStartWithRecurive(startWithString, root, list);

        return list;
    }

    protected static void GetChildsWithNameStartWithRecurive(string startWithString, Transform root, List<Transform> listToFill) {

        if (root.name.StartsWith(startWithString)) {
            listToFill.Add(root);
        }

        for (int childCount = root.childCount, i = 0; i < childCount; i++) {
            GetChildsWithNameStartWithRecurive(startWithString, root.GetChild(i), listToFill);
        }
    }

    public static Transform GetChildsByNameRecursive(string childName, Transform root) {

        // Both names are trimmed before comparing, so a root named " Door " matches "Door"; the
        // first match in depth-first order wins, and null means nothing matched.
        if (root.name.Trim() == childName.Trim()) {
            return root;
        }

        for(int childCount = root .childCount, i = 0; i < childCount; i++) {
            Transform result = GetChildsByNameRecursive(childName, root.GetChild(i));
            if (result != null) return result;
        }
        

        return null;
    }

    public static void ToggleSkinnedCloth(Transform root, bool toggle) {
        // Only the first SkinnedCloth found on the root or its descendants is destroyed; with
        // none, nothing happens.
        SkinnedCloth skinnedCloth = root.GetComponentInChildren<SkinnedCloth>();
        if (skinnedCloth == null) {
            return;
        }
        GameObject.Destroy(skinnedCloth);
    }

    public static bool SkinnedClothEnabled(Transform root) {
        return false;
    }

    public static void SetColorOfGameObjectRecursive(string colorPropertyName, Color color, Transform root) {

        if (root == null) {
            return;
        }

        if (root.renderer != null) {
            root.renderer.material.SetColor(colorPropertyName, color);
        }

        for(int childCount = root .childCount, i = 0; i < childCount; i++) {
            SetColorOfGameObjectRecursive(colorPropertyName, color, root.GetChild(i));
        }

    }

    public static void SetColorOfGameObjectRecursive(Color color, Transform root) {
        if (root == null) {
            return;
        }

        if (root.renderer != null) {
            root.renderer.material.color = color;
        }

        for (int childCount = root.childCount, i = 0; i < childCount; i++) {
            SetColorOfGameObjectRecursive(color, root.GetChild(i));
        }
    }

    public static void SetShaderOfGameObjectRecursive(Shader shader, Transform root) {

        if (root == null) {
            return;
        }

        // Renderers tagged FlashFXIgnore keep their shader, so a flash never switches them in or
        // out; the shader is only reassigned when it differs.
        if (root.renderer != null && root.tag != "FlashFXIgnore") {
            if (root.renderer.material.shader != shader) {
                root.renderer.material.shader = shader;
            }
        }

        for(int childCount = root .childCount, i = 0; i < childCount; i++) {
            SetShaderOfGameObjectRecursive(shader, root.GetChild(i));
        }
    }

    public static void SetFloatMaterialPropertyOfGameObjectRecursive(string propertyName, float val, Transform root) {

        if (root == null)
        {
            return;
        }

        if (root.renderer != null)
        {
            root.renderer.material.SetFloat(propertyName, val);
        }

        for (int childCount = root.childCount, i = 0; i < childCount; i++)
        {
            SetFloatMaterialPropertyOfGameObjectRecursive(propertyName, val, root.GetChild(i));
        }
    }

    public static void ToggleRendererGameObjectRecursive(Transform root, bool toggle) {
        if (root == null)
        {
            return;
        }

        if (root.renderer != null)
        {
            root.renderer.enabled = toggle;
        }

        for (int childCount = root.childCount, i = 0; i < childCount; i++)
        {
            ToggleRendererGameObjectRecursive(root.GetChild(i), toggle);
        }
    }



    public static void FlashFxOn(GameObject gameObject) {

        SetShaderOfGameObjectRecursive(GUIFlashShader, gameObject.transform);

        // Eases _FlashI linearly from -2 to 2 with a 0.5 duration argument; Unity's overloaded
        // null check turns true once the object is destroyed, so a flash that outlives its object
        // stops writing.
        Easing.easeFloat(-2, 2, .5f, EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val) {
           
            if (gameObject != null) {
                SetFloatMaterialPropertyOfGameObjectRecursive("_FlashI", val, gameObject.transform);
            }
           
        }).setOnEasingComplete(delegate () {
            
            if (gameObject != null) {
                SetShaderOfGameObjectRecursive(GUIDefaultShader, gameObject.transform);
            }
        });
    }
    

    /// <summary>
    /// Restores the default shader at once; an easing already started by FlashFxOn keeps writing
    /// _FlashI and still reapplies the default shader when it completes.
    /// </summary>
    public static void FlashFxOff(GameObject gameObject) {
        SetShaderOfGameObjectRecursive(GUIDefaultShader, gameObject.transform);
    }

    public static void FlashFxOnText(GameObject gameObject) {
        // Unlike FlashFxOn, no shader is swapped here, so the flash shows only if the object's
        // materials already read _FlashI.
        Easing.easeFloat(-2, 2, .5f, EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val) {
            if (gameObject != null) {
                SetFloatMaterialPropertyOfGameObjectRecursive("_FlashI", val, gameObject.transform);
            }

        }).setOnEasingComplete(delegate () {
            
        });
    }


   

}
