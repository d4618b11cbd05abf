using System.Xml;

namespace TelsaVan
{
    /// <summary>
    /// WSD9 XML을 처리하는 Wrapping 클래스
    /// </summary>
    public class WSD9Xml
    {
        public WSD9Xml()
        {
        }

        /// <summary>
        /// XML문서를 생성한다.
        /// </summary>
        /// <returns>xml 문서</returns>
        public static XmlDocument CreateXmlDocument()
        {
            XmlDocument xmlDoc = new XmlDocument();

            // An empty standalone argument leaves the standalone attribute out of the declaration.
            // The document has no element yet, so DocumentElement is null and InsertBefore appends
            // the declaration as the first child.
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);

            return xmlDoc;
        }

        /// <summary>
        /// Same as the parameterless overload, but also appends a root element named rootName after
        /// the declaration, so the declaration stays first.
        /// </summary>
        public static XmlDocument CreateXmlDocument(string rootName)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            // The root must be appended after the declaration; an XmlDocument accepts only one
            // element child, so a second AppendChild of an element would throw.
            XmlNode rootNode = xmlDoc.CreateElement(rootName);
            xmlDoc.AppendChild(rootNode);

            return xmlDoc;
        }

        /// <summary>
        /// XML Node를 생성한다.
        /// </summary>
        /// <param name="parentNode">하위 Node를 생성하려는 상위 Node</param>
        /// <param name="nodeName">생성된 하위 Node의 이름</param>
        /// <returns>생성된 노드</returns>
        public static XmlNode CreateNode(XmlNode parentNode, string nodeName)
        {
            // A null parent returns null instead of throwing; a parent that is itself an
            // XmlDocument has a null OwnerDocument, so it must be a node inside a document.
            if (parentNode != null)
            {
                XmlNode node = parentNode.OwnerDocument.CreateElement(nodeName);

                return parentNode.AppendChild(node);
            }
            return null;
        }

        /// <summary>
        /// XML Node를 생성한다.
        /// </summary>
        /// <param name="parentNode">하위 Node를 생성하려는 상위 Node</param>
        /// <param name="nodeName">생성된 하위 Node의 이름</param>
        /// <param name="value">생성된 하위 Node의 값</param>
        /// <returns>생성된 노드</returns>
        public static XmlNode CreateNode(XmlNode parentNode, string nodeName, string value)
        {
            if (parentNode != null)
            {
                XmlNode node = parentNode.OwnerDocument.CreateElement(nodeName);
                // InnerText escapes markup characters, so the value is stored as text and never
                // parsed as child elements.
                node.InnerText = value;

                return parentNode.AppendChild(node);
            }    
            return null;
        }

        /// <summary>
        /// A null beforeNode makes InsertBefore append at the end; a beforeNode that is not a child
        /// of parentNode makes it throw.
        /// </summary>
        public static XmlNode CreateNode(XmlNode parentNode, string nodeName, XmlNode beforeNode)
        {
            if (parentNode != null)
            {
                XmlNode node = parentNode.OwnerDocument.CreateElement(nodeName);

                return parentNode.InsertBefore(node, beforeNode);
            }
            return null;
        }

        /// <summary>
        /// XML Node를 생성한다.
        /// </summary>
        /// <param name="parentNode">하위 Node를 생성하려는 상위 Node</param>
        /// <param name="nodeName">생성된 하위 Node의 이름</param>
        /// <param name="value">생성된 하위 Node의 값</param>
        /// <returns>생성된 노드</returns>
        public static XmlNode CreateNode(XmlNode parentNode, string nodeName, string value, XmlNode beforeNode)
        {
            // Combines the value and position overloads: text is set before insertion, and a null
            // beforeNode appends at the end.
            if (parentNode != null)
            {
                XmlNode node = parentNode.OwnerDocument.CreateElement(nodeName);
                node.InnerText = value;

                return parentNode.InsertBefore(node, beforeNode);
            }
            return null;
        }

        /// <summary>
        /// Returns null both for a null document and for a document that has no root element yet.
        /// </summary>
        public static XmlNode GetRootNode(XmlDocument xmlDoc)
        {
            if (xmlDoc != null)
            {
                return xmlDoc.DocumentElement;
            }
            return null;
        }

        /// <summary>
        /// XML Node 속성을 생성한다.
        /// </summary>
        /// <param name="parentNode">속성을 생성하려는 Node</param>
        /// <param name="attributeName">생성된 속성의 이름</param>
        /// <param name="value">생성된 속성의 값</param>
        /// <returns>생성된 속성</returns>
        public static XmlAttribute CreateAttribute(XmlNode parentNode, string attributeName, string value)
        {
            if (parentNode != null)
            {
                // SetNamedItem replaces an existing attribute of the same name, so calling this
                // twice leaves one attribute holding the last value. The returned attribute is the
                // one attached to the node.
                XmlAttribute attr = parentNode.OwnerDocument.CreateAttribute(attributeName);
                attr.Value = value;
                parentNode.Attributes.SetNamedItem(attr);    
                return attr;
            }
            return null;
        }

        #region Doc GetNode()
        /// <summary>
        /// XML 문서에서 xPath를 이용하여 해당 Node를 반환
        /// </summary>
        /// <param name="doc">XML 문서</param>
        /// <param name="xPath">Xpath</param>
        /// <returns>지정된 Node 반환</returns>
        public static XmlNode GetNode(XmlDocument doc, string xPath)
        {
            // Unlike most helpers here, there is no null check: a null doc throws, and a path
            // matching nothing returns null.
            return doc.SelectSingleNode(xPath); 
        }
        #endregion

        #region Node GetNode()
        /// <summary>
        /// XML 노드에서 xPath를 이용하여 해당 Node를 반환
        /// </summary>
        /// <param name="parentNode">하위 Node를 찾으려는 Node</param>
        /// <param name="xPath">Xpath</param>
        /// <returns>지정된 Node 반환</returns>
        public static XmlNode GetNode(XmlNode parentNode, string xPath)
        {
            // There is no null check; a relative path is evaluated from parentNode, while a path
            // starting with "/" is evaluated from the document root.
            return parentNode.SelectSingleNode(xPath); 
        }
        #endregion

        #region Doc GetNodes()
        /// <summary>
        /// XML 문서에서 xPath를 이용하여 해당 Node List를 반환
        /// </summary>
        /// <param name="doc">XML 문서</param>
        /// <param name="xPath">Xpath</param>
        /// <returns>지정된 Node List 반환</returns>
        public static XmlNodeList GetNodes(XmlDocument doc, string xPath)
        {
            // Returns an empty list, not null, when nothing matches.
            return doc.SelectNodes(xPath); 
        }
        #endregion

        #region Node GetNodes()
        /// <summary>
        /// XML 노드에서 xPath를 이용하여 해당 Node List를 반환
        /// </summary>
        /// <param name="parentNode">하위 Node를 찾으려는 Node</param>
        /// <param name="xPath">Xpath</param>
        /// <returns>지정된 Node List 반환</returns>
        public static XmlNodeList GetNodes(XmlNode parentNode, string xPath)
        {
            return parentNode.SelectNodes(xPath); 
        }
        #endregion

        #region Doc GetNodeValue()
        /// <summary>
        /// Xpath를 이용하여 설정된 Node의 값을 반환
        /// </summary>
        /// <param name="xPath">Xpath</param>
        /// <returns>지정된 Node의 값 반환</returns>
        public static string GetNodeValue(XmlDocument doc, string xPath)
        {
            // Uses node.Value, which is null for element nodes, so a path to an element returns an
            // empty string. Only attribute, text and similar nodes yield a value, e.g. "a/@id" or
            // "a/text()".
            XmlNode node = doc.SelectSingleNode(xPath);
            if (node == null)
            {
                return string.Empty;
            }

            if (node.Value == null)
            {
                return string.Empty;
            }
            return node.Value;
        }
        #endregion

        #region By Node GetNodeValue()
        /// <summary>
        /// Xpath를 이용하여 설정된 Node의 값을 반환
        /// </summary>
        /// <param name="xPath">Xpath</param>
        /// <returns>지정된 Node의 값 반환</returns>
        public static string GetNodeValue(XmlNode parentNode, string xPath)
        {
            // Unlike the document overload, this returns InnerText, so an element path yields all
            // of its descendant text concatenated.
            XmlNode node = parentNode.SelectSingleNode(xPath);
            if (node == null)
            {
                return string.Empty;
            }
            return node.InnerText;
        }
        #endregion

        #region Doc GetValue()
        /// <summary>
        /// XPath와 속성을 이용하여 설정된 속성의 값을 반환
        /// </summary>
        /// <param name="xPath">Xpath</param>
        /// <param name="attributeName">속성 이름</param>
        /// <returns>지정된 Node의 값 반환</returns>
        public static string GetValue(XmlDocument doc, string xPath, string attributeName)
        {
            // A null doc, an unmatched path or a missing attribute all return an empty string,
            // indistinguishable from an attribute that is present but empty.
            string returnValue = string.Empty;
            XmlNode node = null;
            XmlAttribute attribute = null;

            if (doc != null)
            {
                node = GetNode(doc, xPath);
                if (node != null)
                {
                    // Attributes is null for non-element nodes, so a path selecting a text or
                    // attribute node throws here.
                    attribute = node.Attributes[attributeName];
                    if (attribute != null)
                    {
                        returnValue = attribute.Value;
                    }
                }
            }
            return returnValue;
        }
        #endregion

        #region By Node GetValue()
        /// <summary>
        /// XPath와 속성을 이용하여 설정된 속성의 값을 반환
        /// </summary>
        /// <param name="parentNode">하위 Node를 찾으려는 Node</param>
        /// <param name="xPath">Xpath</param>
        /// <param name="attributeName">속성 이름</param>
        /// <returns>지정된 Node의 값 반환</returns>
        public static string GetValue(XmlNode parentNode, string xPath, string attributeName)
        {
            string returnValue = string.Empty;
            XmlNode node = null;
            XmlAttribute attribute = null;

            if (parentNode != null)
            {
                node = GetNode(parentNode, xPath);
                if (node != null)
                {
                    attribute = node.Attributes[attributeName];
                    if (attribute != null)
                    {
                        returnValue = attribute.Value;
                    }
                }
            }
            return returnValue;
        }
        #endregion

        #region Doc SetValue()
        /// <summary>
        /// XPath와 속성을 이용하여 설정된 속성의 값을 설정
        /// </summary>
        /// <param name="xPath">Xpath</param>
        /// <param name="attributeName">속성 이름</param>
        /// <returns>SetValue의 성공여부</returns>
        public static bool SetValue(XmlDocument doc, string xPath, string attributeName, string value)
        {
            // Only an existing attribute is changed; a missing one is not created and the method
            // returns false. Use ModifyAttributeValue to create a missing attribute.
            XmlNode node = null;
            XmlAttribute attribute = null;
            bool ret = false;

            if (doc != null)
            {
                node = GetNode(doc, xPath);
                if (node != null)
                {
                    attribute = node.Attributes[attributeName];
                    if (attribute != null)
                    {
                        attribute.Value = value;
                        ret = true;
                    }
                }
            }
            return ret;
        }
        #endregion

        #region By Node SetValue()
        /// <summary>
        /// XPath와 속성을 이용하여 설정된 속성의 값을 설정
        /// </summary>
        /// <param name="parentNode">하위 Node를 찾으려는 Node</param>
        /// <param name="xPath">Xpath</param>
        /// <param name="attributeName">속성 이름</param>
        /// <returns>SetValue의 성공여부</returns>
        public static bool SetValue(XmlNode parentNode, string xPath, string attributeName, string value)
        {
            XmlNode node = null;
            XmlAttribute attribute = null;
            bool ret = false;

            if (parentNode != null)
            {
                node = GetNode(parentNode, xPath);
                if (node != null)
                {
                    attribute = node.Attributes[attributeName];
                    if (attribute != null)
                    {
                        attribute.Value = value;
                        ret = true;
                    }
                }
            }
            return ret;
        }
        #endregion

        #region GetAttributeValue()
        /// <summary>
        /// 지정된 Node의 속성 값을 반환
        /// </summary>
        /// <param name="parentNode">하위 Node를 찾으려는 Node</param>
        /// <param name="attributeName">속성 이름</param>
        /// <returns>지정된 Node의 값 반환</returns>
        public static string GetAttributeValue(XmlNode parentNode, string attributeName)
        {
            // An empty string is returned both when the attribute is missing and when it is empty.
            // The out overload below tells these cases apart.
            string returnValue = string.Empty;
            XmlAttribute attribute = null;

            if (parentNode != null)
            {
                attribute = parentNode.Attributes[attributeName];
                if (attribute != null)
                {
                    returnValue = attribute.Value;
                }
            }
            return returnValue;
        }

        public static bool GetAttributeValue(XmlNode parentNode, string attributeName, out string value)
        {
            XmlAttribute attribute = null;
            bool returnValue = false;

            // value is set before any check, so it is empty whenever the method returns false.
            value = string.Empty;
            if (parentNode != null)
            {
                attribute = parentNode.Attributes[attributeName];
                if (attribute != null)
                {
                    value = attribute.Value;
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Reading has a side effect: a missing attribute is added to the node with defaultValue,
        /// so later reads return that stored value.
        /// </summary>
        public static string GetAttributeValue(XmlNode parentNode, string attributeName, string defaultValue)
        {
            XmlAttribute attribute = null;
            string ret = string.Empty;

            if (parentNode != null)
            {
                if (parentNode.Attributes.GetNamedItem(attributeName) != null)
                {
                    attribute = parentNode.Attributes[attributeName];
                    if (attribute != null)
                    {
                        ret = attribute.Value;
                    }
                }
                else
                {
                    // CreateAttribute returns null only for a null node, which has already been
                    // excluded, so dereferencing the result here cannot hit null.
                    attribute = CreateAttribute(parentNode, attributeName, defaultValue);
                    return attribute.Value;
                }
            }
            return ret;
        }

        #endregion

        #region SetAttributeValue()
        /// <summary>
        /// 지정된 Node의 속성 값을 설정
        /// </summary>
        /// <param name="parentNode">하위 Node를 찾으려는 Node</param>
        /// <param name="attributeName">속성 이름</param>
        /// <returns>SetAttributeValue의 성공여부</returns>
        public static bool SetAttributeValue(XmlNode parentNode, string attributeName, string value)
        {
            // Returns false and changes nothing when the attribute is missing.
            XmlAttribute attribute = null;
            bool ret = false;

            if (parentNode != null)
            {
                attribute = parentNode.Attributes[attributeName];
                if (attribute != null)
                {
                    attribute.Value = value;
                    ret = true;
                }
            }
            return ret;
        }
        #endregion

        #region Modify AttributeValue()
        /// <summary>
        /// Returns true for any non-null node, because a missing attribute is created rather than
        /// reported as a failure.
        /// </summary>
        public static bool ModifyAttributeValue(XmlNode parentNode, string attributeName, string value)
        {
            XmlAttribute attribute = null;
            bool ret = false;

            if (parentNode != null)
            {
                ret = true;
                attribute = parentNode.Attributes[attributeName];
                if (attribute == null)
                {
                    CreateAttribute(parentNode, attributeName, value);
                }
                else
                {
                    attribute.Value = value;
                }
            }
            return ret;
        }
        #endregion
    }
}
