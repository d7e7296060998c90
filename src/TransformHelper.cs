using UnityEngine;

public static class TransformHelper
{
    // Finds a descendant by name, depth first, inactive ones too (views find hidden children to
    // show them). Under a placeholder the missing child is made, as Transform.Find does.
    public static Transform GetChild(Transform root, string childName)
    {
        if (root == null)
        {
            return null;
        }
        Transform found = Search(root, childName);
        return found != null ? found : root.Find(childName);
    }

    private static Transform Search(Transform parent, string childName)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == childName)
            {
                return child;
            }
            Transform found = Search(child, childName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
