/*
 * Holds the per-object data of a level: a catalog id that picks which asset to clone, a hierarchy
 * id with a parent id, ten free-form string arguments and, when saved, the transform. GetSaveInfo
 * writes one object element per component. LoadLevel parses a whole level with System.Xml, clones
 * the Resources asset whose id matches each element, restores the saved fields and transform, and
 * then rebuilds parent links by hierarchy id in a second pass. A small nested XML reader (XMLFile,
 * XMLNode, XMLNodeList) is also kept here; it reads tag names and trimmed text into an upper-cased
 * tree and ignores attributes, and the level loader does not use it.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BrileLia.Scene
{
    /// <summary>
    /// Sits on assets and on their clones. When a level loads, the clone's id, hierarchy and
    /// argument fields are overwritten from the file, so an asset's own values matter only for the
    /// id lookup.
    /// </summary>
    public class SceneObject : MonoBehaviour
    {
        #region Xml

        /// <summary>
        /// Result of a parse. mainNode holds the children of the document's outermost element; that
        /// element's own name and text are not kept.
        /// </summary>
        private class XMLFile
        {
            public SceneObject.XMLNode mainNode;

            /// <summary>
            /// Only ever checked for null. Read sets it to an empty list, which makes the name
            /// indexer return a list instead of null, and nothing is ever added to it.
            /// </summary>
            private List<SceneObject.XMLNode> nodes;

            public int nodeCount
            {
                get
                {
                    // Counts only mainNode's direct children.
                    return (this.mainNode == null) ? 0 : this.mainNode.nodeCount;
                }
            }

            /// <summary>
            /// Upper-cases name and compares it with each direct child of mainNode, whose names
            /// Read stored upper-cased, so lookups ignore case. Gives an empty list when nothing
            /// matches after Read, and null on an XMLFile made with the constructor alone;
            /// XMLNode's indexer gives null on no match instead.
            /// </summary>
            public SceneObject.XMLNodeList this[string name]
            {
                get
                {
                    name = name.ToUpper();
                    SceneObject.XMLNodeList nodeList = null;
                    if (this.nodes != null)
                    {
                        nodeList = new SceneObject.XMLNodeList();
                        for (int i = 0; i < this.nodeCount; i++)
                        {
                            SceneObject.XMLNode nodeAt = this.mainNode.GetNodeAt(i);
                            if (nodeAt.Name == name)
                            {
                                nodeList.Add(nodeAt);
                            }
                        }
                    }
                    return nodeList;
                }
            }

            public XMLFile()
            {
                this.mainNode = new SceneObject.XMLNode();
            }

            /// <summary>
            /// Example: "&lt;?xml
            /// version="1.0"?&gt;&lt;level&gt;&lt;a&gt;1&lt;/a&gt;&lt;b/&gt;&lt;/level&gt;" gives
            /// mainNode two children: A with Value "1" and B with an empty Value. The LEVEL node
            /// itself is not kept.
            /// </summary>
            public static SceneObject.XMLFile Read(string xmlString)
            {
                SceneObject.XMLFile xmlFile = new SceneObject.XMLFile();
                xmlFile.nodes = new List<SceneObject.XMLNode>();
                // Slot k holds the open element at depth k, and slot 0 holds mainNode. The 100
                // null slots make 100 the deepest usable level; an element nested deeper throws
                // ArgumentOutOfRangeException.
                List<SceneObject.XMLNode> nestedNodes = new List<SceneObject.XMLNode>();
                nestedNodes.Add(xmlFile.mainNode);
                for (int i = 0; i < 100; i++)
                {
                    nestedNodes.Add(null);
                }
                // Stays -1 until the outermost element opens. That element takes level 0 and gets
                // no node because it is below 1, so its children at level 1 attach straight to
                // mainNode.
                int nestedLevel = -1;
                SceneObject.XMLFile.TinyXmlReader tinyXmlReader = new SceneObject.XMLFile.TinyXmlReader(xmlString);
                while (tinyXmlReader.Read())
                {
                    if (tinyXmlReader.isOpeningTag)
                    {
                        string tagName = tinyXmlReader.tagName.ToUpper();
                        // The declaration "<?xml ...?>" reads as an opening tag that is not
                        // self-closing. Skipping the increment here therefore also skips the
                        // decrement below, and the level is unchanged.
                        if (tagName != "?XML")
                        {
                            nestedLevel++;
                        }
                    }
                    if (nestedLevel >= 1)
                    {
                        if (tinyXmlReader.isOpeningTag)
                        {
                            // Reusing the slot drops the previous sibling at this depth. That
                            // sibling was already attached to its parent when its closing tag was
                            // read.
                            nestedNodes[nestedLevel] = new SceneObject.XMLNode();
                            nestedNodes[nestedLevel].Name = tinyXmlReader.tagName.ToUpper();
                            nestedNodes[nestedLevel].Value = tinyXmlReader.content;
                        }
                        // A node joins its parent only when a closing tag is read, so siblings are
                        // added in closing order. The closing tag's name is not compared with the
                        // open element. A self-closing tag, such as "<a />", is its own closing tag.
                        if (!tinyXmlReader.isOpeningTag || tinyXmlReader.isSelfClosing)
                        {
                            nestedNodes[nestedLevel - 1].AddNode(nestedNodes[nestedLevel]);
                        }
                    }
                    // Closing and self-closing tags end the current element. This includes the
                    // outermost one, which brings the level back to -1.
                    if (!tinyXmlReader.isOpeningTag || tinyXmlReader.isSelfClosing)
                    {
                        nestedLevel--;
                    }
                }
                return xmlFile;
            }

            /// <summary>
            /// Forward-only tag scanner. Each Read moves idx to the next '&gt;' and leaves the
            /// tag's name and kind in the public fields, plus the text up to the next '&lt;' for
            /// opening tags. Attributes, comments and entities are not interpreted.
            /// </summary>
            private class TinyXmlReader
            {
                private string xmlString = string.Empty;

                private int idx;

                public string tagName = string.Empty;

                public string content = string.Empty;

                public bool isOpeningTag;

                public bool isSelfClosing;

                public TinyXmlReader(string newXmlString)
                {
                    this.xmlString = newXmlString;
                }

                /// <summary>
                /// Linear search for _c starting at _i. Returns -1 when _c is absent or when _i is
                /// at or past the end.
                /// </summary>
                private int IndexOf(char _c, int _i)
                {
                    for (int i = _i; i < this.xmlString.Length; i++)
                    {
                        if (this.xmlString[i] == _c)
                        {
                            return i;
                        }
                    }
                    return -1;
                }

                /// <summary>
                /// Returns false when no '&lt;' remains, when a tag has no '&gt;', or when an
                /// opening tag has no '&lt;' after it. Example: "&lt;a x="1"&gt;hi&lt;/a&gt;" first
                /// gives tagName "a", isOpeningTag true and content "hi", then tagName "a" with
                /// isOpeningTag false.
                /// </summary>
                public bool Read()
                {
                    // After a read, idx points at the last '>', so the search starts there and
                    // finds the next tag. Once idx is -1, every later call returns false without
                    // searching.
                    if (this.idx > -1)
                    {
                        this.idx = this.xmlString.IndexOf("<", this.idx);
                    }
                    if (this.idx == -1)
                    {
                        return false;
                    }
                    this.idx++;
                    int tagEnd = this.IndexOf('>', this.idx);
                    int nameEnd = this.IndexOf(' ', this.idx);
                    // The name ends at the first space or at '>', whichever comes first. A space
                    // that comes after '>' belongs to the text and is ignored here.
                    if (nameEnd == -1 || tagEnd < nameEnd)
                    {
                        nameEnd = tagEnd;
                    }
                    if (tagEnd == -1)
                    {
                        return false;
                    }
                    this.tagName = this.xmlString.Substring(this.idx, nameEnd - this.idx);
                    // "<a />" and "<a/>" open and close an element with no content.
                    this.isSelfClosing = this.xmlString[tagEnd - 1] == '/';
                    // Removes the slash that "<a/>" leaves in the name.
                    this.tagName = this.tagName.TrimEnd('/');
                    this.idx = tagEnd;
                    if (this.tagName.StartsWith("/"))
                    {
                        this.isOpeningTag = false;
                        this.tagName = this.tagName.Remove(0, 1);
                    }
                    else
                    {
                        this.isOpeningTag = true;
                    }
                    // Closing tags leave content as it was.
                    if (this.isOpeningTag)
                    {
                        int contentEnd = this.xmlString.IndexOf("<", this.idx);
                        if (contentEnd == -1)
                        {
                            return false;
                        }
                        // The text runs from just after '>' to the next '<' of any tag. For
                        // "<a><b>x</b></a>" the content of a is therefore empty, and only leaf
                        // text is captured.
                        this.content = this.xmlString.Substring(this.idx + 1, contentEnd - this.idx - 1);
                        // A self-closing tag has no text of its own, so anything between it and
                        // the next '<' is discarded.
                        this.content = this.isSelfClosing ? string.Empty : this.content.Trim();
                    }
                    return true;
                }

                /// <summary>
                /// Works like Read but also returns false on the closing tag whose name equals
                /// endingTag exactly, case included. The reader has still moved past that tag.
                /// </summary>
                public bool Read(string endingTag)
                {
                    bool result = this.Read();
                    if (this.tagName == endingTag && !this.isOpeningTag)
                    {
                        result = false;
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// One element. Name is upper-cased by XMLFile.Read, Value is the trimmed leaf text, and
        /// children are kept in the order their closing tags were read.
        /// </summary>
        public class XMLNode
        {
            public string Name = string.Empty;

            public string Value = string.Empty;

            private List<SceneObject.XMLNode> _nodes;

            /// <summary>
            /// Created on first use, so a node that was never given children behaves like one with
            /// an empty list.
            /// </summary>
            private List<SceneObject.XMLNode> nodes
            {
                get
                {
                    if (this._nodes == null)
                    {
                        this._nodes = new List<SceneObject.XMLNode>();
                    }
                    return this._nodes;
                }
            }

            public int nodeCount
            {
                get
                {
                    return this.nodes.Count;
                }
            }

            public int iValue
            {
                get
                {
                    // Throws on empty or non-numeric text; float.Parse below reads a '.' decimal
                    // point.
                    return int.Parse(this.Value);
                }
            }

            public float fValue
            {
                get
                {
                    return float.Parse(this.Value, CultureInfo.InvariantCulture);
                }
            }

            /// <summary>
            /// Case-insensitive. Only empty text, "false" in any case and "0" are false, so "no" or
            /// "off" read as true.
            /// </summary>
            public bool bValue
            {
                get
                {
                    string text = this.Value.ToUpper();
                    if (text == string.Empty || text == "FALSE" || text == "0")
                    {
                        return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// True for any node without children, whatever Value holds, so a leaf with empty text
            /// still reports true.
            /// </summary>
            public bool HasValue
            {
                get
                {
                    return this.nodes.Count == 0;
                }
            }

            /// <summary>
            /// Collects the direct children whose Name equals the upper-cased name. Returns null
            /// rather than an empty list when none match, so a chained lookup such as
            /// node["a"]["b"] throws NullReferenceException when "a" is missing.
            /// </summary>
            public SceneObject.XMLNodeList this[string name]
            {
                get
                {
                    name = name.ToUpper();
                    SceneObject.XMLNodeList nodeList = new SceneObject.XMLNodeList();
                    for (int i = 0; i < this.nodes.Count; i++)
                    {
                        if (this.nodes[i].Name == name)
                        {
                            nodeList.Add(this.nodes[i]);
                        }
                    }
                    if (nodeList.nodeCount > 0)
                    {
                        return nodeList;
                    }
                    return null;
                }
            }

            public void AddNode(SceneObject.XMLNode node)
            {
                this.nodes.Add(node);
            }

            /// <summary>
            /// Returns null for an index at or past the end; a negative index reaches the list and
            /// throws.
            /// </summary>
            public SceneObject.XMLNode GetNodeAt(int index)
            {
                if (this.nodes.Count > index)
                {
                    return this.nodes[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Holds same-named siblings taken from an indexer. The scalar getters read the first node
        /// and fall back to null, 0, 0f or false when the list is empty.
        /// </summary>
        public class XMLNodeList
        {
            private List<SceneObject.XMLNode> _list;

            private List<SceneObject.XMLNode> list
            {
                get
                {
                    if (this._list == null)
                    {
                        this._list = new List<SceneObject.XMLNode>();
                    }
                    return this._list;
                }
            }

            public string Name
            {
                get
                {
                    if (this.list.Count <= 0)
                    {
                        return null;
                    }
                    return this.list[0].Name;
                }
            }

            public string Value
            {
                get
                {
                    if (this.list.Count <= 0)
                    {
                        return null;
                    }
                    return this.list[0].Value;
                }
            }

            /// <summary>
            /// An empty list gives 0, but a present node with non-numeric text still throws from
            /// XMLNode.iValue.
            /// </summary>
            public int iValue
            {
                get
                {
                    if (this.list.Count <= 0)
                    {
                        return 0;
                    }
                    return this.list[0].iValue;
                }
            }

            public float fValue
            {
                get
                {
                    if (this.list.Count <= 0)
                    {
                        return 0f;
                    }
                    return this.list[0].fValue;
                }
            }

            public bool bValue
            {
                get
                {
                    return this.list.Count > 0 && this.list[0].bValue;
                }
            }

            public bool HasValue
            {
                get
                {
                    return this.list.Count > 0 && this.list[0].HasValue;
                }
            }

            public int nodeCount
            {
                get
                {
                    return this.list.Count;
                }
            }

            /// <summary>
            /// Returns null past the end; a negative index throws.
            /// </summary>
            public SceneObject.XMLNode this[int index]
            {
                get
                {
                    if (this.list.Count > index)
                    {
                        return this.list[index];
                    }
                    return null;
                }
            }

            /// <summary>
            /// Searches only the first node's children, so with two same-named siblings the second
            /// one's children are never seen. Returns null when the list is empty or nothing
            /// matches.
            /// </summary>
            public SceneObject.XMLNodeList this[string name]
            {
                get
                {
                    if (this.list.Count > 0)
                    {
                        return this.list[0][name];
                    }
                    return null;
                }
            }

            public void Add(SceneObject.XMLNode node)
            {
                this.list.Add(node);
            }
        }

        #endregion

        /// <summary>
        /// LoadLevel clones the first asset whose id equals the saved one, so when ids are
        /// duplicated the first asset found wins.
        /// </summary>
        public int id = -1;

        /// <summary>
        /// -1 means unset. LoadLevel matches other objects' hierarchyParent against this value, and
        /// a parent of -1, or one that matches nothing, puts the object under the level root.
        /// </summary>
        private int hierarchyId = -1;

        private int hierarchyParent = -1;

        /// <summary>
        /// argument0 to argument9 are saved as the attributes arg0 to arg9 and restored as raw
        /// strings; this class never reads them itself.
        /// </summary>
        public string argument0 = string.Empty;

        public string argument1 = string.Empty;

        public string argument2 = string.Empty;

        public string argument3 = string.Empty;

        public string argument4 = string.Empty;

        public string argument5 = string.Empty;

        public string argument6 = string.Empty;

        public string argument7 = string.Empty;

        public string argument8 = string.Empty;

        public string argument9 = string.Empty;

        /// <summary>
        /// FindObjectsOfType returns the components on active objects in loaded scenes, in no set
        /// order.
        /// </summary>
        public static List<SceneObject> GetAllEditorObjectInScene()
        {
			var objects = new List<BrileLia.Scene.SceneObject>();

			foreach(var obj in GameObject.FindObjectsOfType(typeof(SceneObject)) )
			{
				objects.Add((SceneObject)obj);
			}

            return objects;
        }

        /// <summary>
        /// Loads every asset under any Resources folder and keeps the SceneObject of each
        /// GameObject among them, leaving out components also found in the open scene.
        /// Non-GameObject assets fail the cast and are skipped by the empty catch. A GameObject
        /// without the component adds a null entry, which InstantiateObject skips.
        /// </summary>
        public static List<SceneObject> GetAllEditorObjectInAssets()
        {
            List<SceneObject> sceneObjects = SceneObject.GetAllEditorObjectInScene();
            List<SceneObject> assetObjects = new List<SceneObject>();
            Object[] assets = Resources.LoadAll(string.Empty);
            for (int i = 0; i < assets.Length; i++)
            {
                try
                {
                    GameObject prefab = (GameObject)assets[i];
                    
                    
                    if (prefab != null)
                    {
                        SceneObject component = prefab.GetComponent<SceneObject>();

                        if (!sceneObjects.Contains(component))
                        {
                            assetObjects.Add(component);
                        }
                    }
                }
                catch
                {
                }
            }
            return assetObjects;
        }

        public static string GetObjectAssetPath(SceneObject obj)
        {
            return string.Empty;
        }

        public static GameObject LoadLevel(TextAsset txt, bool useSavedScale)
        {
            return LoadLevel(txt, useSavedScale, string.Empty);
        }

        /// <summary>
        /// Loads the object elements that GetSaveInfo wrote, inside any root element. Objects with
        /// a parent id go under that parent, the rest under a new object named after the asset,
        /// which is returned unless returnObjectName asks for one loaded object.
        /// </summary>
        public static GameObject LoadLevel(TextAsset txt, bool useSavedScale, string returnObjectName)
        {
            // The private XML reader drops attributes, so the level is read with System.Xml.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // Throws XmlException on malformed text. Several GetSaveInfo fragments need one
            // enclosing element to form a single document.
            doc.LoadXml(txt.text);
            // Fetched once per level, so each object's id lookup scans this list instead of
            // reloading Resources.
            List<SceneObject> assetObjects = SceneObject.GetAllEditorObjectInAssets();
            List<SceneObject> loaded = new List<SceneObject>();
            // Matches "object" elements at any depth, case-sensitively. A missing hierarchy, args
            // or transform child is null and throws when read. Missing id, parent or vector
            // attributes read as "" and make int.Parse or ParseVector3 throw, while a missing arg
            // attribute simply becomes an empty string.
            foreach (System.Xml.XmlElement e in doc.GetElementsByTagName("object"))
            {
                System.Xml.XmlElement h = e["hierarchy"];
                System.Xml.XmlElement a = e["args"];
                System.Xml.XmlElement t = e["transform"];
                SceneObject sceneObject = InstantiateObject(assetObjects, int.Parse(e.GetAttribute("id")), e.GetAttribute("name"),
                    ParseVector3(t.GetAttribute("position")), ParseVector3(t.GetAttribute("rotation")), ParseVector3(t.GetAttribute("scale")),
                    int.Parse(h.GetAttribute("id")), int.Parse(h.GetAttribute("parent")),
                    a.GetAttribute("arg0"), a.GetAttribute("arg1"), a.GetAttribute("arg2"), a.GetAttribute("arg3"), a.GetAttribute("arg4"),
                    a.GetAttribute("arg5"), a.GetAttribute("arg6"), a.GetAttribute("arg7"), a.GetAttribute("arg8"), a.GetAttribute("arg9"),
                    useSavedScale);
                // An id with no matching asset was logged and gets no object, so any children
                // pointing at it fall back to the root in the pass below.
                if (sceneObject != null)
                {
                    loaded.Add(sceneObject);
                }
            }

            // The new root sits at the origin with unit scale and no rotation, so objects placed
            // under it keep the world transform they were given.
            GameObject root = new GameObject(txt.name);
            // Runs only after every object exists, so a child listed before its parent still finds
            // it. Setting transform.parent keeps the world transform: an object saved at world
            // position (2,0,0) under a parent at (1,0,0) ends with local position (1,0,0).
            foreach (SceneObject sceneObject in loaded)
            {
                // When hierarchy ids are duplicated, the first loaded match is used.
                SceneObject parent = sceneObject.hierarchyParent == -1 ? null : GetObjectWithHierarchyID(loaded, sceneObject.hierarchyParent);
                sceneObject.transform.parent = parent != null ? parent.transform : root.transform;
            }

            // The root and all loaded objects stay in the scene whichever object is returned, and
            // also when no name matches and null is returned. Names are compared case-sensitively,
            // and the first match wins.
            if (returnObjectName != string.Empty)
            {
                foreach (SceneObject sceneObject in loaded)
                {
                    if (sceneObject.gameObject.name == returnObjectName)
                    {
                        return sceneObject.gameObject;
                    }
                }
                return null;
            }
            return root;
        }

        private static SceneObject GetObjectWithHierarchyID(List<SceneObject> list, int id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].GetHierarcyID() == id)
                {
                    return list[i];
                }
            }
            return null;
        }

        private static Vector3 ParseVector3(string str)
        {
            Vector3 vector = Vector3.zero;
            // Needs at least three comma-separated numbers, with '.' decimal points. Empty parts
            // are dropped and extras ignored, e.g. "1.5,,0,-2,9" gives (1.5, 0, -2).
            string[] parts = str.Split(new string[]
            {
                ","
            }, System.StringSplitOptions.RemoveEmptyEntries);
            vector.x = float.Parse(parts[0], CultureInfo.InvariantCulture);
            vector.y = float.Parse(parts[1], CultureInfo.InvariantCulture);
            vector.z = float.Parse(parts[2], CultureInfo.InvariantCulture);
            return vector;
        }

        /// <summary>
        /// Clones the first non-null asset whose id matches and writes the saved values onto the
        /// clone's SceneObject, replacing whatever the asset held. The clone has no parent yet, so
        /// position and eulerAngles apply in world space. Without useSavedScale the clone keeps the
        /// asset's own localScale.
        /// </summary>
        private static SceneObject InstantiateObject(List<SceneObject> assetObjects, int id, string name, Vector3 position, Vector3 rotation, Vector3 scale, int hierarchy, int parent, string arg0, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7, string arg8, string arg9, bool useSavedScale)
        {
            SceneObject sceneObject = null;
            foreach (SceneObject assetObject in assetObjects)
            {
                if (assetObject != null && assetObject.id == id)
                {
                    sceneObject = assetObject;
                    break;
                }
            }

            if (sceneObject != null)
            {
                var obj = GameObject.Instantiate(sceneObject.gameObject) as GameObject;
                // Replaces the name Instantiate gives, which ends in "(Clone)", so LoadLevel's
                // lookup by name sees the saved name.
                obj.name = name;

                obj.transform.position = position;
                obj.transform.eulerAngles = rotation;

                if (useSavedScale)
                {
                    obj.transform.localScale = scale;
                }
                SceneObject c = obj.GetComponent<SceneObject>();
                c.id = id;
                c.hierarchyId = hierarchy;
                c.hierarchyParent = parent;
                c.argument0 = arg0;
                c.argument1 = arg1;
                c.argument2 = arg2;
                c.argument3 = arg3;
                c.argument4 = arg4;
                c.argument5 = arg5;
                c.argument6 = arg6;
                c.argument7 = arg7;
                c.argument8 = arg8;
                c.argument9 = arg9;
                return c;
            }
            // An unknown id is logged with its value and gives null rather than an exception, so
            // one unmatched object does not stop the level from loading.
            UnityEngine.Debug.LogError("Nao achou objeto com id " + id);
            return null;
        }

        public int GetHierarcyID()
        {
            return this.hierarchyId;
        }

        /// <summary>
        /// Also clears the parent link, so SetHierarchyParentID must be called after this method,
        /// not before.
        /// </summary>
        public void SetHierarchyID(int id)
        {
            this.hierarchyId = id;
            this.hierarchyParent = -1;
        }

        public void SetHierarchyParentID(int id)
        {
            this.hierarchyParent = id;
        }

        /// <summary>
        /// Builds one four-space-indented &lt;object&gt; fragment with no trailing newline.
        /// Arguments go in unescaped, so they must not contain '"' or '&lt;'. Position is world
        /// space, rotation uses eulerAngles, and scale is lossyScale. Each is written as
        /// comma-joined components with '.' decimal points, the form ParseVector3 reads.
        /// </summary>
        public string GetSaveInfo()
        {
            string text = string.Empty;
            // The game object's name is inserted unescaped, like the arguments.
            text = string.Concat(new object[]
            {
                text,
                "    <object id=\"",
                this.id,
                "\" name=\"",
                base.gameObject.name,
                "\" >\n"
            });
            // Written as plain integers; -1 means no hierarchy id or no parent.
            text = string.Concat(new object[]
            {
                text,
                "        <hierarchy id=\"",
                this.hierarchyId,
                "\" parent=\"",
                this.hierarchyParent,
                "\" />\n"
            });
            text += "        <args ";
            text = text + "arg0=\"" + this.argument0 + "\" ";
            text = text + "arg1=\"" + this.argument1 + "\" ";
            text = text + "arg2=\"" + this.argument2 + "\" ";
            text = text + "arg3=\"" + this.argument3 + "\" ";
            text = text + "arg4=\"" + this.argument4 + "\" ";
            text = text + "arg5=\"" + this.argument5 + "\" ";
            text = text + "arg6=\"" + this.argument6 + "\" ";
            text = text + "arg7=\"" + this.argument7 + "\" ";
            text = text + "arg8=\"" + this.argument8 + "\" ";
            text = text + "arg9=\"" + this.argument9 + "\" ";
            text += "/>\n";
            text += "        <transform ";
            // Example: a position of (1.5, 0, -2) is written as position="1.5,0,-2".
            text = string.Concat(new object[]
            {
                text,
                "position=\"",
                base.transform.position.x.ToString(CultureInfo.InvariantCulture),
                ",",
                base.transform.position.y.ToString(CultureInfo.InvariantCulture),
                ",",
                base.transform.position.z.ToString(CultureInfo.InvariantCulture),
                "\" "
            });
            // Unity returns eulerAngles in the 0 to 360 range, so a rotation of -90 degrees about
            // x is written as 270. Both values load to the same orientation.
            text = string.Concat(new object[]
            {
                text,
                "rotation=\"",
                base.transform.eulerAngles.x.ToString(CultureInfo.InvariantCulture),
                ",",
                base.transform.eulerAngles.y.ToString(CultureInfo.InvariantCulture),
                ",",
                base.transform.eulerAngles.z.ToString(CultureInfo.InvariantCulture),
                "\" "
            });
            // LoadLevel applies this world scale as localScale while the clone has no parent.
            // Reparenting then keeps it as the world scale; with useSavedScale false it is
            // ignored.
            text = string.Concat(new object[]
            {
                text,
                "scale=\"",
                base.transform.lossyScale.x.ToString(CultureInfo.InvariantCulture),
                ",",
                base.transform.lossyScale.y.ToString(CultureInfo.InvariantCulture),
                ",",
                base.transform.lossyScale.z.ToString(CultureInfo.InvariantCulture),
                "\" "
            });
            text += "/>\n";
            return text + "    </object>";
        }
    }
}
