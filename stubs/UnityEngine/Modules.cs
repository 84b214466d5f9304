// Stand-in for the Unity engine, the host program: not the app and not the engine's code. The UI widgets,
// tilemaps and scene loading that src/ calls; each keeps its values, as there is nothing to draw them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = new Color(1, 1, 1, 1);
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Text : Graphic {
        public string text;
    }

    public class Slider : Behaviour {
        public float value;
    }

    public class Dropdown : Behaviour {
        public int value;
        public List<OptionData> options = new List<OptionData>();

        public class OptionData {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
    }
}

namespace UnityEngine.Tilemaps {
    public class Tile : Object { }

    // Cells of size 1 on a grid at the origin; setting a cell's tile resets its transform.
    public class Tilemap : Behaviour {
        internal Dictionary<Vector3Int, Tile> tiles = new Dictionary<Vector3Int, Tile>();
        internal Dictionary<Vector3Int, Matrix4x4> matrices = new Dictionary<Vector3Int, Matrix4x4>();
        internal Vector3 tileAnchor = new Vector3(0.5f, 0.5f, 0);

        public Vector3Int WorldToCell(Vector3 p) => new Vector3Int((int)MathF.Floor(p.x), (int)MathF.Floor(p.y), 0);
        public bool HasTile(Vector3Int cell) => tiles.ContainsKey(cell);
        public void SetTile(Vector3Int cell, Tile tile) { tiles[cell] = tile; matrices.Remove(cell); }
        public void SetTransformMatrix(Vector3Int cell, Matrix4x4 matrix) { matrices[cell] = matrix; }
        public void ClearAllTiles() { tiles.Clear(); matrices.Clear(); }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // The current scene's objects, prefabs included, are destroyed and the scene registered under name is built.
        public static void LoadScene(string name) {
            Action build = Host.scenes[name];
            foreach (GameObject g in GameObject.all) g.destroyed = true;
            GameObject.all.Clear();
            build();
        }
    }
}

// src/ imports this namespace and calls nothing in it; the type only lets the import resolve.
namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour { }
}
