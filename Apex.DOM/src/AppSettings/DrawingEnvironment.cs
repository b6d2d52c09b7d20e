#region using

using System;
using System.Collections;
using System.Xml;
using NETCF = Apex.CF.Replacements;

#endregion

namespace Apex.AppSettings
{
    /// <summary>
    /// This class manages the settings that command application behavior regarding drawings.
    /// </summary>
    public class DrawingEnvironment
    {
        #region private attributes
        XmlAttribute m_mouseUsageAttribute;

        XmlAttribute m_rubberedLinesAttribute;
        XmlAttribute m_selectionMethodAttribute;

        XmlAttribute m_perpPointsAttribute;

        XmlAttribute m_90DegreeAttribute;
        XmlAttribute m_45DegreeAttribute;

        XmlAttribute m_MidpointsAttribute;
        XmlAttribute m_defaultChordAttribute;

        XmlAttribute m_stepsAttribute;

        XmlAttribute m_gridSpacingAttribute;
        XmlAttribute m_snapToAttribute;

        XmlAttribute m_defaultToleranceAttribute;

        InputMethods m_InputMethods;
        DrawingMethods m_DrawingMethods;
        XmlAttribute m_InputMethodsAttribute;
        XmlAttribute m_DrawingMethodsAttribute;
        #endregion

        /// <summary>
        /// internal constructor.
        /// </summary>
        internal DrawingEnvironment()
        {
            XMLAppSettings appSettings = new XMLAppSettings();

            XmlElement drawingEnvironment;
            XmlElement settingElement;
            drawingEnvironment = appSettings.GetXmlNode("DrawingEnvironment") as XmlElement;
            if (drawingEnvironment == null)
            {
                appSettings.AppendComment("Behaviors for mouse, cursor, snapping, etc.");
                drawingEnvironment = appSettings.AppendElement("DrawingEnvironment");
            }

            //Mouse node
            settingElement = drawingEnvironment["Mouse"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(drawingEnvironment, "Mouse");
            }
            m_mouseUsageAttribute = appSettings.GetAttributeNode(settingElement, "Usage", MouseUsage.ClickAndDrag.ToString());

            //Visual Feedback node
            settingElement = drawingEnvironment["VisualFeedback"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(drawingEnvironment, "VisualFeedback");
            }
            m_rubberedLinesAttribute = appSettings.GetAttributeNode(settingElement, "RubberedLines", RubberedLines.Temporary.ToString());
            m_perpPointsAttribute = appSettings.GetAttributeNode(settingElement, "PerpendicularPoints", "Yes");

            if (settingElement["GuideLines"] == null)
            {
                settingElement = appSettings.AddElementTo(settingElement, "GuideLines");
            }
            else
            {
                settingElement = settingElement["GuideLines"];
            }
            m_90DegreeAttribute = appSettings.GetAttributeNode(settingElement, "Degree90", "Yes");
            m_45DegreeAttribute = appSettings.GetAttributeNode(settingElement, "Degree45", "No");

            //Editing node

            settingElement = drawingEnvironment["Editing"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(drawingEnvironment, "Editing");
            }
            m_selectionMethodAttribute = appSettings.GetAttributeNode(settingElement, "SelectionMethod", SelectionMethod.NoSelection.ToString());

            XmlElement cursorBehavior;
            cursorBehavior = drawingEnvironment["CursorBehavior"];
            if (cursorBehavior == null)
            {
                cursorBehavior = appSettings.AddElementTo(drawingEnvironment, "CursorBehavior");
            }

            if (cursorBehavior["Jump"] == null)
            {
                settingElement = appSettings.AddElementTo(cursorBehavior, "Jump");
            }
            else
            {
                settingElement = cursorBehavior["Jump"];
            }
            m_MidpointsAttribute = appSettings.GetAttributeNode(settingElement, "IncludeMidpoints", "No");

            if (cursorBehavior["Pop"] == null)
            {
                settingElement = appSettings.AddElementTo(cursorBehavior, "Pop");
            }
            else
            {
                settingElement = cursorBehavior["Pop"];
            }
            m_defaultChordAttribute = appSettings.GetAttributeNode(settingElement, "DefaultKeyChord", "Yes");


            //Endpoint Behavior node
            settingElement = drawingEnvironment["EndpointBehavior"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(drawingEnvironment, "EndpointBehavior");
            }
            m_stepsAttribute = appSettings.GetAttributeNode(settingElement, "Steps", "1");

            if (settingElement["Grid"] == null)
            {
                settingElement = appSettings.AddElementTo(settingElement, "Grid");
            }
            else
            {
                settingElement = settingElement["Grid"];
            }
            m_gridSpacingAttribute = appSettings.GetAttributeNode(settingElement, "Spacing", "1");
            m_snapToAttribute = appSettings.GetAttributeNode(settingElement, "SnapTo", "No");

            //SpatialTolerances node

            settingElement = drawingEnvironment["SpatialTolerances"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(drawingEnvironment, "SpatialTolerances");
            }

            m_defaultToleranceAttribute = appSettings.GetAttributeNode(settingElement, "DefaultDistance", "5");

            //InputMethods
            settingElement = drawingEnvironment["InputMethods"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(drawingEnvironment, "InputMethods");
            }
            m_InputMethods = new InputMethods(settingElement);

            //Drawing Methods
            settingElement = drawingEnvironment["DrawingMethods"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(drawingEnvironment, "DrawingMethods");
            }
            m_DrawingMethods = new DrawingMethods(settingElement);

        }

        #region Behaviors for mouse, cursory, snapping, etc.
        /// <summary>
        /// The preferred way to use the mouse: By clicking, dragging, and then clicking again, or by click to anchor, drag, and release.
        /// </summary>
        public MouseUsage MouseUsage
        {
            get { return (MouseUsage)NETCF.Enum.Parse(typeof(MouseUsage), m_mouseUsageAttribute.Value); }
            set
            {
                if (this.MouseUsage != value)
                {
                    m_mouseUsageAttribute.Value = value.ToString();
                    this.OnChanged();
                }
            }
        }


        /// <summary>
        /// Show simple rubbered-lines, or have rubbered-lines invoke ClipFW's temporary lines.
        /// </summary>
        public RubberedLines RubberedLines
        {
            get { return (RubberedLines)NETCF.Enum.Parse(typeof(RubberedLines), m_rubberedLinesAttribute.Value); }
            set
            {
                if (this.RubberedLines != value)
                {
                    m_rubberedLinesAttribute.Value = value.ToString();
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// How to select objects for operations, either by default if needed, or individually.
        /// </summary>
        public SelectionMethod SelectionMethod
        {
            get { return (SelectionMethod)NETCF.Enum.Parse(typeof(SelectionMethod), m_selectionMethodAttribute.Value); }
            set
            {
                if (this.SelectionMethod != value)
                {
                    m_selectionMethodAttribute.Value = value.ToString();
                    this.OnChanged();
                }
            }
        }





        /// <summary>
        /// Include perpendicular points for entities. Note: this is an expensive operation.
        /// </summary>
        public bool PerpendicularPoints
        {
            get
            {
                if (m_perpPointsAttribute.Value.ToLower() != "no")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (this.PerpendicularPoints != value)
                {
                    m_perpPointsAttribute.Value = (value == true) ? "Yes" : "No";
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Provide default 90 degree guidelines.
        /// </summary>
        public bool Guidelines90Degree
        {
            get
            {
                if (m_90DegreeAttribute.Value.ToLower() != "no")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (this.Guidelines90Degree != value)
                {
                    m_90DegreeAttribute.Value = (value == true) ? "Yes" : "No";
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Provide default 45 degree guidelines.
        /// </summary>
        public bool Guidelines45Degree
        {
            get
            {
                if (m_45DegreeAttribute.Value.ToLower() == "yes")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (this.Guidelines45Degree != value)
                {
                    m_45DegreeAttribute.Value = (value == true) ? "Yes" : "No";
                    this.OnChanged();
                }
            }
        }
        /// <summary>
        /// Midpoints Use Midpoints.
        /// </summary>
        /// <value><c>true</c> if [use midpoints]; otherwise, <c>false</c>.</value>
        public bool IncludeMidPoints
        {
            get
            {
                if (m_MidpointsAttribute.Value.ToLower() == "yes")
                    return true;
                return false;
            }
            set
            {
                if (this.IncludeMidPoints != value)
                {
                    m_MidpointsAttribute.Value = value == true ? "Yes" : "No";
                    this.OnChanged();
                }
            }
        }
        public bool PopDefaultKeyChord
        {
            get
            {
                if (m_defaultChordAttribute.Value.ToLower() != "no")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (this.PopDefaultKeyChord != value)
                {
                    m_defaultChordAttribute.Value = (value == true) ? "Yes" : "No";
                    this.OnChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the default tolerance in pixels.
        /// </summary>
        /// <value>The default tolerance.</value>
        public int DefaultTolerance
        {
            get { return int.Parse(m_defaultToleranceAttribute.Value); }
            set
            {
                if (this.DefaultTolerance != value)
                {
                    m_defaultToleranceAttribute.Value = value.ToString();
                    this.OnChanged();
                }
            }
        }
        /// <summary>
        /// The distance in model units to ensure movement from a snapped point, when not using a snapping/input method. This value is also used for Grids/Spacing.
        /// </summary>
        public double StepSize
        {
            get { return double.Parse(m_stepsAttribute.Value); }
            set
            {
                if (this.StepSize != value)
                {
                    m_stepsAttribute.Value = value.ToString();
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// The spacing used by grid snapping mode. Used as a multiplier of step size.
        /// </summary>
        public double GridSize
        {
            get { return double.Parse(m_gridSpacingAttribute.Value); }
            set
            {
                if (this.GridSize != value)
                {
                    m_gridSpacingAttribute.Value = value.ToString();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// True to snap the terminal point to a grid point.
        /// </summary>
        public bool SnapToGrid
        {
            get
            {
                if (m_snapToAttribute.Value.ToLower() == "yes")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (this.SnapToGrid != value)
                {
                    m_snapToAttribute.Value = (value == true) ? "Yes" : "No";
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// A collection valid preferred methods for acquiring an input point.
        /// </summary>
        public InputMethods InputMethods
        {
            get { return m_InputMethods; }
        }

        /// <summary>
        /// A collection of acceptable input methods allowed in drawing tasks that call for picking points or selecting objects.
        /// </summary>
        public DrawingMethods DrawingMethods
        {
            get { return m_DrawingMethods; }
        }
        #endregion

        /// <summary>
        /// An event handler for changes to the Drawing Environment settings.
        /// </summary>
        public event EventHandler Changed;
        void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }
    }

    public class DrawingMethod
    {
        XmlElement m_Element;
        ExcludeInputMethods m_Excludes;

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal DrawingMethod(XmlElement element)
        {
            XMLAppSettings appSettings = new XMLAppSettings();

            m_Element = element;

            XmlElement settingElement = m_Element["ExcludeInputMethods"];
            if (settingElement == null)
            {
                settingElement = appSettings.AddElementTo(m_Element, "ExcludeInputMethods");
            }
            m_Excludes = new ExcludeInputMethods(settingElement);
        }
        /// <summary>
        /// Gets or sets the name of the m_method.
        /// </summary>
        /// <value>The name of the m_method: the element's own text, not that of its ExcludeInputMethods child.</value>
        public string Name
        {
            get { XmlText text = NameText; return text == null ? "" : text.Value; }
            set
            {
                XmlText text = NameText;
                if (text == null)
                    m_Element.PrependChild(m_Element.OwnerDocument.CreateTextNode(value));
                else
                    text.Value = value;
            }
        }

        /// <summary>
        /// The element's text node holding the name, or null when it has none.
        /// </summary>
        XmlText NameText
        {
            get
            {
                foreach (XmlNode node in m_Element.ChildNodes)
                {
                    if (node is XmlText)
                        return (XmlText)node;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public string Mode
        {
            get
            {
                if (m_Element.Attributes["Mode"]!=null)
                    return m_Element.Attributes["Mode"].Value;
                return "";
            }
            set
            {
                if (value == "")
                {
                    m_Element.Attributes.RemoveNamedItem("Mode");
                }
                else
                {
                    XMLAppSettings appSettings = new XMLAppSettings();
                    appSettings.AddAttributeTo(m_Element, "Mode", value);
                }
            }
        }

        /// <summary>
        /// Gets the m_exclude list.
        /// </summary>
        /// <value>The m_exclude list.</value>
        public ExcludeInputMethods Excludes
        {
            get { return m_Excludes; }
        }
    }

    public class DrawingMethods : ICollection
    {
        XmlElement m_Element;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal DrawingMethods(XmlElement element)
        {
            m_Element = element;
            DrawingMethod drawMethod = this["Drawing"];
            if (drawMethod == null)
                this.Add("Drawing");
            drawMethod = this["Selection"];
            if (drawMethod == null)
                this[this.Add("Selection")].Mode = "NoSelection";
            drawMethod = this["Edit"];
            if (drawMethod == null)
                this.Add("Edit");

        }
        /// <summary>
        /// Gets the <see cref="DrawingMethod"/> at the specified node index.
        /// </summary>
        public DrawingMethod this[int nodeIndex]
        {
            get
            {
                if (m_Element.ChildNodes.Count > nodeIndex)
                    return new DrawingMethod((XmlElement)m_Element.ChildNodes[nodeIndex]);
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="DrawingMethod"/> with the specified node name.
        /// </summary>
        public DrawingMethod this[string nodeName]
        {
            get
            {
                int index = this.IndexOf(nodeName);
                if (index != -1)
                    return this[index];
                return null;
            }
        }

        /// <summary>
        /// Adds the specified node name.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        public int Add(string nodeName)
        {
            int method;
            method = this.IndexOf(nodeName);
            if (method == -1)
            {
                XMLAppSettings appSettings = new XMLAppSettings();
                appSettings.AddElementTo(m_Element, "DrawingMethod", nodeName);
                return this.Count - 1;
            }
            return method;
        }

        /// <summary>
        /// Determines whether the specified input method contains Name.
        /// </summary>
        /// <param name="nodeName">Name of the input method.</param>
        /// <returns>
        /// 	<c>true</c> if the specified input method contains Name; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string nodeName)
        {
            return (IndexOf(nodeName) != -1);
        }

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="nodeName">Name of the input method.</param>
        public int IndexOf(string nodeName)
        {
            DrawingMethod im;
            for (int i = 0; i < m_Element.ChildNodes.Count; i++)
            {
                im = new DrawingMethod((XmlElement)m_Element.ChildNodes[i]);
                if (im.Name == nodeName)
                {
                    return i;
                }
            }
            return -1;
        }

        #region ICollection Members

        void ICollection.CopyTo(Array array, int count)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the m_num of nodes.
        /// </summary>
        /// <value>The m_num of nodes.</value>
        public int Count
        {
            get { return m_Element.ChildNodes.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { throw new NotImplementedException(); }
        }

        object ICollection.SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            ArrayList a = new ArrayList();
            for (int index = 0; index < Count; index++)
            {
                a.Add(this[index]);
            }
            return a.GetEnumerator();
        }

        #endregion
    }

    public class ExcludeInputMethod
    {
        XmlElement m_Element;

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal ExcludeInputMethod(XmlElement element)
        {
            m_Element = element;
        }
        /// <summary>
        /// Gets or sets the name of the PickMethod.
        /// </summary>
        /// <value>The name of the PickMethod.</value>
        public string Name
        {
            get { return m_Element.InnerText; }
            set { m_Element.InnerText = value; }
        }
    }

    public class ExcludeInputMethods : ICollection
    {
        XmlElement m_Element;
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal ExcludeInputMethods(XmlElement element)
        {
            m_Element = element;
        }

        /// <summary>
        /// Gets the <see cref="ExcludeInputMethod"/> at the specified node index.
        /// </summary>
        public ExcludeInputMethod this[int nodeIndex]
        {
            get
            {
                if (m_Element.ChildNodes.Count > nodeIndex)
                    return new ExcludeInputMethod((XmlElement)m_Element.ChildNodes[nodeIndex]);
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="ExcludeInputMethod"/> with the specified node name.
        /// </summary>
        public ExcludeInputMethod this[string nodeName]
        {
            get
            {
                int index = this.IndexOf(nodeName);
                if (index != -1)
                    return this[index];
                return null;
            }
        }

        /// <summary>
        /// Adds the specified node name.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        public int Add(string nodeName)
        {
            int method;
            method = this.IndexOf(nodeName);
            if (method == -1)
            {
                XMLAppSettings appSettings = new XMLAppSettings();
                appSettings.AddElementTo(m_Element, "ExcludeInputMethod", nodeName);
                return this.Count - 1;
            }
            return method;
        }

        /// <summary>
        /// Determines whether the specified input method contains Name.
        /// </summary>
        /// <param name="nodeName">Name of the input method.</param>
        /// <returns>
        /// 	<c>true</c> if the specified input method contains Name; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string nodeName)
        {
            return (IndexOf(nodeName) != -1);
        }

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="nodeName">Name of the input method.</param>
        public int IndexOf(string nodeName)
        {
            ExcludeInputMethod im;
            for (int i = 0; i < m_Element.ChildNodes.Count; i++)
            {
                im = new ExcludeInputMethod((XmlElement)m_Element.ChildNodes[i]);
                if (im.Name == nodeName)
                {
                    return i;
                }
            }
            return -1;
        }

        #region ICollection Members

        void ICollection.CopyTo(Array array, int count)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the m_num of nodes.
        /// </summary>
        /// <value>The m_num of nodes.</value>
        public int Count
        {
            get { return m_Element.ChildNodes.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { throw new NotImplementedException(); }
        }

        object ICollection.SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            ArrayList a = new ArrayList();
            for (int index = 0; index < Count; index++)
            {
                a.Add(this[index]);
            }
            return a.GetEnumerator();
        }

        #endregion
    }
    public class InputMethod
    {
        XmlElement m_Element;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputMethod"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public InputMethod(XmlElement element)
        {
            m_Element = element;
        }
        /// <summary>
        /// Sets the name of the input method.
        /// </summary>
        /// <value>The name of the input method.</value>
        public string Name
        {
            get { return m_Element.InnerText; }
            set { m_Element.InnerText = value; }
        }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public string Mode
        {
            get
            {
                if (m_Element.Attributes["Mode"] != null)
                    return m_Element.Attributes["Mode"].Value;
                return "";
            }
            set
            {
                if (value == "")
                {
                    m_Element.Attributes.RemoveNamedItem("Mode");
                }
                else
                {
                    XMLAppSettings appSettings = new XMLAppSettings();
                    appSettings.AddAttributeTo(m_Element, "Mode", value);
                }
            }
        }
    }

    public class InputMethods : ICollection
    {
        XmlElement m_Element;
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal InputMethods(XmlElement element)
        {
            m_Element = element;
            InputMethod method = this["Keyboard"];
            if (method == null)
                this.Add("Keyboard");
            method = this["Mouse"];
            if (method == null)
                this[this.Add("Mouse")].Mode = "ClickAndDrag";

        }
        /// <summary>
        /// Gets the <see cref="InputMethod"/> at the specified node index.
        /// </summary>
        public InputMethod this[int nodeIndex]
        {
            get
            {
                if (m_Element.ChildNodes.Count > nodeIndex)
                    return new InputMethod((XmlElement)m_Element.ChildNodes[nodeIndex]);
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="InputMethod"/> with the specified node name.
        /// </summary>
        public InputMethod this[string nodeName]
        {
            get
            {
                int index = this.IndexOf(nodeName);
                if (index != -1)
                    return this[index];
                return null;
            }
        }

        /// <summary>
        /// Adds the specified node name.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        public int Add(string nodeName)
        {
            int method;
            method = this.IndexOf(nodeName);
            if (method == -1)
            {
                XMLAppSettings appSettings = new XMLAppSettings();
                appSettings.AddElementTo(m_Element, "InputMethod", nodeName);
                return this.Count - 1;
            }
            return method;
        }

        /// <summary>
        /// Determines whether the specified input method contains Name.
        /// </summary>
        /// <param name="nodeName">Name of the input method.</param>
        /// <returns>
        /// 	<c>true</c> if the specified input method contains Name; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string nodeName)
        {
            return (IndexOf(nodeName) != -1);
        }

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="nodeName">Name of the input method.</param>
        public int IndexOf(string nodeName)
        {
            InputMethod im;
            for (int i = 0; i < m_Element.ChildNodes.Count; i++)
            {
                im = new InputMethod((XmlElement)m_Element.ChildNodes[i]);
                if (im.Name == nodeName)
                {
                    return i;
                }
            }
            return -1;
        }

        #region ICollection Members

        void ICollection.CopyTo(Array array, int count)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the m_num of nodes.
        /// </summary>
        /// <value>The m_num of nodes.</value>
        public int Count
        {
            get { return m_Element.ChildNodes.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { throw new NotImplementedException(); }
        }

        object ICollection.SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            ArrayList a = new ArrayList();
            for (int index = 0; index < Count; index++)
            {
                a.Add(this[index]);
            }
            return a.GetEnumerator();
        }

        #endregion
    }
}
