// Helpers the host's scene and prefab builders use to lay objects out the way the Unity editor would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEditor.Events;

namespace Host
{
    public static class Build
    {
        /// <summary>
        /// Every node gets a RectTransform in place of a plain Transform. Parenting passes
        /// worldPositionStays false, so the node keeps its default local position, rotation and
        /// scale under the parent. Deactivation happens after parenting, and only when active is
        /// false.
        /// </summary>
        public static GameObject Node(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));   // every object of this game sits in a UI canvas
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Looks the field up on the runtime type and then on each base type in turn. DeclaredOnly
        /// limits each step to that type's own fields, which is how private fields declared on a
        /// base class are still reached. A static field is written with a null target. If no type
        /// in the chain declares the name, MissingFieldException names the runtime type and the
        /// field.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(f.IsStatic ? null : target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static Image Image(string name, Transform parent, string spriteName = null, bool active = true)
        {
            var go = Node(name, parent, active);
            var image = go.AddComponent<Image>();
            if (spriteName != null) image.sprite = Blank(spriteName);
            return image;
        }

        /// <summary>
        /// Only the name matters to readers such as GameHost's sprite dump. The sprite covers the
        /// whole 4x4 texture and has its pivot at the centre.
        /// </summary>
        public static Sprite Blank(string spriteName)
        {
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            sprite.name = spriteName;
            return sprite;
        }

        public static Text Text(string name, Transform parent, string text = "", bool active = true)
        {
            var t = Node(name, parent, active).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// Shared by the three Button overloads: the button's target graphic is the Image on its
        /// own object.
        /// </summary>
        static Button NewButton(string name, Transform parent, bool active)
        {
            var image = Image(name, parent, null, active);
            var button = image.gameObject.AddComponent<Button>();
            button.targetGraphic = image;
            return button;
        }

        /// <summary>
        /// Listeners are added as persistent ones, the kind the inspector stores, so a direct
        /// onClick.Invoke runs them.
        /// </summary>
        public static Button Button(string name, Transform parent, UnityAction call, bool active = true)
        {
            var b = NewButton(name, parent, active);
            UnityEventTools.AddPersistentListener(b.onClick, call);
            return b;
        }

        /// <summary>
        /// The argument is fixed at build time: a button built with arg 3 calls call(3) on every
        /// click.
        /// </summary>
        public static Button Button(string name, Transform parent, UnityAction<int> call, int arg, bool active = true)
        {
            var b = NewButton(name, parent, active);
            UnityEventTools.AddIntPersistentListener(b.onClick, call, arg);
            return b;
        }

        public static Button Button(string name, Transform parent, UnityAction<string> call, string arg, bool active = true)
        {
            var b = NewButton(name, parent, active);
            UnityEventTools.AddStringPersistentListener(b.onClick, call, arg);
            return b;
        }

        /// <summary>
        /// Sets the world position, not the local one, and sizes the box collider in world units.
        /// The layer is looked up by its name.
        /// </summary>
        public static BoxCollider2D Touchable(GameObject go, float x, float y, float width, float height, string layer)
        {
            go.transform.position = new Vector3(x, y, 0f);
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            go.layer = LayerMask.NameToLayer(layer);
            return box;
        }
    }
}
