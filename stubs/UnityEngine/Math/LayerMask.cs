// Stand-in for the game engine's LayerMask (math value type), written from the calls in src/.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Built-in layers, then the user layers named in src/ (EnemyMan and EnemyVehicle at the numbers
        // the OnBoard scripts test as literals: 12 infantry, 13 vehicles).
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "DownLayer", 8 },
            { "EnemyMan", 12 },
            { "EnemyVehicle", 13 },
        };

        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (layerName != null && layers.TryGetValue(layerName, out int layer)) return layer;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            foreach (KeyValuePair<string, int> pair in layers)
                if (pair.Value == layer) return pair.Key;
            return "";
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) return 0;
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
