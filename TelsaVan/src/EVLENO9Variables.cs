/*
 * Loads the var children of a node into WSD9Variable objects. Callers can fetch, remove and
 * renumber them by list position, and report or reset their Changed flags as a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelsaVan
{
    public class WSD9Variables : List<WSD9Variable>
    {
        private WSD9Item mParent;
        private XmlNode mBaseNode;

        public WSD9Variables(XmlNode VariablesNode, WSD9Item Parent)
        {
            mBaseNode = VariablesNode;
            mParent = Parent;
            CreateVariables();
        }

        private XmlNodeList GetVariables()
        {
            return WSD9Xml.GetNodes(mBaseNode, "var");
        }

        private bool CreateVariables()
        {
            XmlNodeList varNodes = GetVariables();

            if (varNodes == null) return false;

            foreach (XmlNode varNode in varNodes)
            {
                WSD9Variable variable = new WSD9Variable(varNode, this);
                this.Add(variable);
            }

            return true;
        }

        /// <summary>
        /// Looks up by list position. Out-of-range numbers return null.
        /// </summary>
        public WSD9Variable GetVariable(int VariableID)
        {
            if (VariableID < 0 || VariableID >= this.Count) return null;

            return this[VariableID];
        }

        /// <summary>
        /// Writes VarID for every variable, whether or not it already matches, so afterwards each
        /// ID equals its position.
        /// </summary>
        public void ReIndex()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].VarID = i;
            }
        }

        /// <summary>
        /// Removes the XML node and then the object. Any variable can be removed, even the last,
        /// and the remaining VarIDs stay as they were until ReIndex is called.
        /// </summary>
        public bool RemoveVariable(int variableID)
        {
            if (mBaseNode == null) return false;

            WSD9Variable variable = GetVariable(variableID);
            if (variable == null) return false;

            try
            {
                mBaseNode.RemoveChild(variable.BaseNode);
                this.Remove(variable);
                return true;
            }
            catch 
            { 
                return false; 
            }
        }

        public bool Changed
        {
            get
            {
                bool isChanged = false;
                foreach (WSD9Variable variable in this)
                {
                    // Uses |= without stopping early, so every variable is checked. An empty
                    // collection reports false.
                    isChanged |= variable.Changed;
                }
                return isChanged;
            }
            set
            {
                foreach (WSD9Variable variable in this)
                {
                    variable.Changed = value;
                }
            }
        }

        public WSD9Item Parent { get { return mParent; } }
    }
}
