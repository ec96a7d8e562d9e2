/*
 * Parses a small subset of XML into a tree of upper-cased nodes, then uses reflection to copy
 * child element text into the public fields of new objects or Unity components. TinyXmlReader
 * walks the string one tag at a time, XMLFile.Read links those tags into XMLNode parents and
 * children by depth, and XMLNodeList offers lookups by name that read its first node.
 * XMLCoreReader counts the matching elements under the root, creates one instance for each, then
 * parses the text again for each instance to fill its int, float, string and object fields.
 * Attributes are never read, and names are compared upper-cased.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

namespace BrileLia.XML {
	/// <summary>
	/// The tree leaves out the document's root element: mainNode stands in for it and holds the
	/// root's children, so every lookup starts one level below the root.
	/// </summary>
	public class XMLFile {
		public XMLNode mainNode;
		/// <summary>
		/// Set only by Read; for an XMLFile made with the constructor it stays null, which makes
		/// the string indexer return null.
		/// </summary>
		List<XMLNode> nodes;

		public XMLFile() {
            mainNode = new XMLNode();
		}

		public int nodeCount {
			get {
				return mainNode == null ? 0 : mainNode.nodeCount;
			}
		}

		/// <summary>
		/// Looks only at mainNode's direct children, the elements one level under the root. For a
		/// parsed file it returns an empty list when nothing matches, whereas XMLNode's indexer
		/// returns null.
		/// </summary>
		public XMLNodeList this[string name] {
			get {
                name = name.ToUpper();
				XMLNodeList r = null;

				if (nodes != null) {
					r = new XMLNodeList();
					for (int i = 0; i < nodeCount; ++i) {
						XMLNode n = mainNode.GetNodeAt(i);
						if (n.Name == name)
							r.Add(n);
					}
				}
				return r;
			}
		}

        public static XMLFile Read(string xmlString) {
            XMLFile xmlFile = new XMLFile();
            xmlFile.nodes = new List<XMLNode>();

			List<XMLNode> nestedNodes = new List<XMLNode>();
			nestedNodes.Add(xmlFile.mainNode);
			//ensure 100 nested nodes
			for(int i=0; i<100; ++i)
				nestedNodes.Add(null);
			// Depth of the current tag. The root element gets 0 and is never stored, so its
			// children at depth 1 attach to mainNode in slot 0. For <r><i><a>1</a></i></r>, <i>
			// sits at 1 and <a> at 2; </a> adds slot 2 to slot 1, and </i> adds slot 1 to
			// mainNode.
			int nestedLevel = -1;

			TinyXmlReader xmlReader = new TinyXmlReader(xmlString);
			while (xmlReader.Read()) {
				if (xmlReader.isOpeningTag) {
					// The <?xml ...?> declaration counts as an opening tag. It neither raises the
					// depth here nor, since it ends in '?' and not '/', lowers it below.
					if (xmlReader.tagName.ToUpper() != "?XML")
						nestedLevel++;
				}

				if (nestedLevel >= 1) {
					if (xmlReader.isOpeningTag) {
						nestedNodes[nestedLevel] = new XMLNode();
						nestedNodes[nestedLevel].Name = xmlReader.tagName.ToUpper();
						nestedNodes[nestedLevel].Value = xmlReader.content;
					}

					// A node is attached to its parent only when its closing tag is read, after
					// all of its own children; a self-closing tag is its own closing tag.
					if (!xmlReader.isOpeningTag || xmlReader.isSelfClosing)
						nestedNodes[nestedLevel-1].AddNode(nestedNodes[nestedLevel]);
				}

				// Closing tags are paired with openings by depth alone; their names are never
				// compared with the open element's name.
				if (!xmlReader.isOpeningTag || xmlReader.isSelfClosing)
                    nestedLevel--;
            }

            return xmlFile;
        }

		class TinyXmlReader
		{
			string xmlString = string.Empty;
			int idx = 0;
			/// <summary>
			/// Results of the last Read. content changes only on opening tags, so after a closing
			/// tag it still holds the previous opening tag's text.
			/// </summary>
			public string tagName = string.Empty;
			public bool isOpeningTag = false;
			public bool isSelfClosing = false;
			public string content = string.Empty;


			public TinyXmlReader(string newXmlString)
			{
				xmlString = newXmlString;
			}


			int IndexOf(char _c, int _i) {
				for (int i=_i; i<xmlString.Length; ++i) {
					if (xmlString[i] == _c)
						return i;
				}
				return -1;
			}


			/// <summary>
			/// Moves to the next tag and fills tagName, isOpeningTag, isSelfClosing and content; it
			/// returns false once no further '&lt;' or '&gt;' is found.
			/// </summary>
			public bool Read()
			{
				if (idx > -1)
					idx = xmlString.IndexOf("<", idx);

				if (idx == -1)
				{
					return false;
				}

				idx++;

				// A comment is skipped whole.
				if (string.CompareOrdinal(xmlString, idx, "!--", 0, 3) == 0) {
					// Without a closing '-->', idx becomes -1, and the recursive Read then returns
					// false, which ends the parse.
					idx = xmlString.IndexOf("-->", idx);
					return Read();
				}

				// The name ends at the first space or at '>', whichever comes first, so <item
				// id="3"> gives item and the attributes are dropped.
				int tagEnd = IndexOf('>', idx);
				int nameEnd = IndexOf(' ', idx);
				if (nameEnd == -1 || tagEnd < nameEnd)
					nameEnd = tagEnd;

				if (tagEnd == -1)
				{
					return false;
				}

				tagName = xmlString.Substring(idx, (nameEnd - idx));
				// "<a/>" and "<a b=\"1\" />" open and close an element with no content.
				isSelfClosing = xmlString[tagEnd - 1] == '/';
				tagName = tagName.TrimEnd('/');
				idx = tagEnd;
				if (tagName.StartsWith("/"))
				{
					isOpeningTag = false;
					tagName = tagName.Remove(0, 1);
				}
				else
				{
					isOpeningTag = true;
				}

				if (isOpeningTag)
				{
					// Content is the text between this tag's '>' and the next '<', trimmed, so for
					// a parent element it is only the text before its first child. An opening tag
					// with no '<' after it ends reading with false.
					int contentEnd = xmlString.IndexOf("<", idx);
					if (contentEnd == -1)
					{
						return false;
					}

					content = xmlString.Substring(idx+1, (contentEnd - idx-1));
					content = isSelfClosing ? string.Empty : content.Trim();
				}

				return true;
			}

			/// <summary>
			/// Same as Read, but reports false once the closing tag named endingTag is reached.
			/// </summary>
			public bool Read(string endingTag)
			{
				bool r = Read();
				if (tagName == endingTag && !isOpeningTag)
				{
					r = false;
				}

				return r;
			}
		}
	}

	public class XMLNode {
		public string Name = string.Empty;
		public string Value = string.Empty;
        List<XMLNode> nodes {
            get {
                if (_nodes == null)
                    _nodes = new List<XMLNode>();
                return _nodes;
            }
        }
        List<XMLNode> _nodes;

        public int iValue {
            get {
                // This throws when Value is not numeric. float.Parse reads a '.' decimal point.
                return int.Parse(Value);
            }
        }
        public float fValue {
            get {
                return float.Parse(Value, CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// The check ignores case: empty, FALSE and 0 are false, and any other text, such as no, is
        /// true.
        /// </summary>
        public bool bValue {
			get {
				string s = Value.ToUpper();
				if (s == string.Empty || s == "FALSE" || s == "0")
					return false;
				return true;
			}
		}

        /// <summary>
        /// True when the node has no children, whatever Value holds.
        /// </summary>
        public bool HasValue {
            get {
                return nodes.Count == 0;
            }
        }

		public int nodeCount {
			get {
				return nodes.Count;
			}
		}

	    /// <summary>
	    /// Searches direct children only, and returns null rather than an empty list when none
	    /// match.
	    /// </summary>
	    public XMLNodeList this[string name]
	    {
		    get
		    {				
				name = name.ToUpper();
				XMLNodeList r = new XMLNodeList();
			    for (int i = 0; i < nodes.Count; ++i)
			    {
				    if(nodes[i].Name == name)
					    r.Add(nodes[i]);
			    }

			    if (r.nodeCount > 0)
				    return r;
			    return null;
		    }
	    }

        public void AddNode(XMLNode node) {
		    nodes.Add(node);
	    }

		public XMLNode GetNodeAt(int index) {
			if (nodes.Count > index)
				return nodes[index];
			return null;
		}
	}

    /// <summary>
    /// Holds nodes with the same name. The value getters and the name indexer read only the first
    /// node, and an empty list gives null, 0 or false instead of throwing.
    /// </summary>
    public class XMLNodeList {
        List<XMLNode> _list;
        List<XMLNode> list {
            get {
                if (_list == null)
                    _list = new List<XMLNode>();
                return _list;
            }
        }

        public string Name {
		get {
				if (list.Count <= 0)
					return null;
				return list[0].Name;
			}
		}

        public string Value {
            get {
				if (list.Count <= 0)
					return null;
				return list[0].Value;
			}
        }

        public int iValue {
            get {
				if (list.Count <= 0)
					return 0;
				return list[0].iValue;
			}
        }
        public float fValue {
            get {
				if (list.Count <= 0)
					return 0;
				return list[0].fValue;
            }
        }
        public bool bValue {
            get {
				if (list.Count <= 0)
					return false;
				return list[0].bValue;
			}
        }

        public bool HasValue {
            get {
				if (list.Count <= 0)
					return false;
				return list[0].HasValue;
			}
        }

		public int nodeCount
		{
			get {
				return list.Count;
			}
		}

		public XMLNode this [int index]
		{
			get
			{
				if (list.Count > index)
					return list[index];
				return null;
			}
		}

		/// <summary>
		/// Chains into the first node's children, so list["A"]["B"] finds B only under the first A.
		/// </summary>
		public XMLNodeList this[string name]
		{
			get
			{
				if (list.Count > 0)
					return list[0][name];
				return null;
			}
		}

		public void Add(XMLNode node) {
			list.Add(node);
		}
	}
    public class XMLCoreReader : MonoBehaviour {
		/// <summary>
		/// The element name is typeof(T).ToString(), the full type name with its namespace, so a
		/// class in a namespace needs elements named with that full name.
		/// </summary>
		public static List<T> Read<T>(string xmlText) where T : class, new() {
			return Read<T>(xmlText, typeof(T).ToString());
		}

		/// <summary>
		/// Parses once to count the matching elements, creates one instance per element, then fills
		/// the i-th instance from the i-th element. A failed instance is left out, so if one of
		/// three fails, the two created objects take elements 0 and 1. Exceptions from parsing
		/// field values are not caught here.
		/// </summary>
		public static List<T> Read<T>(string xmlText, string elementName) where T : class, new() {
			elementName = elementName.ToUpper();
            List<T> r = new List<T>();
            XMLFile xmlFile = XMLFile.Read(xmlText);

            XMLNodeList nodeList = xmlFile[elementName];
			for (int i=0; i<nodeList.nodeCount; ++i) {
                T newObject = NewInstance<T>();
				if (newObject != null)
					r.Add(newObject);
			}

			for (int i=0; i<r.Count; ++i)
				LoadXMLVars(r[i], xmlText, elementName, i);

			return r;
		}

        /// <summary>
        /// Fills the component named componentName on go from the chosen element. A missing
        /// component, an unparsable value or any other exception ends in false.
        /// </summary>
        public static bool PopulateObject(GameObject go, TextAsset xmlFile, string componentName, string xmlElementName, int xmlElementIndex) {
            try {
                object o = go.GetComponent(componentName);
                return LoadXMLVars(o, xmlFile.text, xmlElementName, xmlElementIndex);
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Parses xmlText again and fills the object from the index-th element named elementName.
        /// </summary>
        static bool LoadXMLVars(object obj, string xmlText, string elementName, int index) {
            XMLFile xmlFile = XMLFile.Read(xmlText);

			XMLNodeList nodeList = xmlFile[elementName.ToUpper()];

			XMLNode n = nodeList == null ? null : nodeList[index];
			if (n != null) {
                BindingFlags bF = BindingFlags.Public | 
					BindingFlags.DeclaredOnly | 
					BindingFlags.Instance;
				// DeclaredOnly skips inherited fields, so only the public instance fields declared
				// on the object's own type are filled.
				FieldInfo[] fList = obj.GetType().GetFields (bF);
				foreach (FieldInfo field in fList) {
					// Every child whose upper-cased name equals the field's is applied in order,
					// so with duplicate children the last one wins. Fields of other types are left
					// unchanged.
					for (int k = 0; k < n.nodeCount; ++k)
					{
						XMLNode childNode = n.GetNodeAt(k);
						if (childNode.Name == field.Name.ToUpper())
						{
							if (field.FieldType == typeof(int))
								field.SetValue(obj, int.Parse(childNode.Value));
							else if (field.FieldType == typeof(float))
								field.SetValue(obj, float.Parse(childNode.Value, CultureInfo.InvariantCulture));
							else if (field.FieldType == typeof(string) || field.FieldType == typeof(object))
								field.SetValue(obj, childNode.Value);
						}
					}
				}
				// True whenever the element exists, even if no field matched.
				return true;
			}

            return false;
		}

        /// <summary>
        /// Walks the base-class chain from t's parent upward and stops before object; t itself is
        /// never compared. For class Foo : MonoBehaviour, Foo.BaseType is MonoBehaviour, so the
        /// result is true.
        /// </summary>
        static bool CheckSubType(System.Type t, System.Type toCheck) {
            for (; t.BaseType != typeof(object); t = t.BaseType) {
                if (t.BaseType == toCheck)
                    return true;
            }
            return false;
        }

        static T NewInstance<T>() where T : class, new() {
            return NewInstance<T>(typeof(T).ToString());
        }

        /// <summary>
        /// A MonoBehaviour subtype is created by adding it by type name to a new GameObject named
        /// objectName. If that yields nothing of type T, a plain new T() is returned. Any exception
        /// gives null, which Read leaves out.
        /// </summary>
        static T NewInstance<T>(string objectName) where T : class, new() {
            try {
                if (CheckSubType(typeof(T), typeof(MonoBehaviour))) {
                    GameObject go = new GameObject(objectName);
                    System.Object comp = go.AddComponent(typeof(T).ToString());
                    if (comp is T)
                        return comp as T;
                }
                return new T();
            } catch {
                return null;
            }
        }
    }
}
