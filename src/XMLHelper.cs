    /*
     * Walks a tree of nested Hashtables and ArrayLists by a '>'-separated path. Keys name child
     * nodes, and a segment after a list is parsed as an index into it. The typed getters cast the
     * result: GetNode and GetNodeList throw on a mismatch, while GetValue gives null for anything
     * that is not a string.
     */
    using UnityEngine;
    using System;
    using System.Collections;

    public class XMLNode : Hashtable
    {
        public XMLNodeList GetNodeList(string path)
        {
            return (XMLNodeList)GetObject(path);
        }

        public XMLNode GetNode(string path)
        {
            return (XMLNode)GetObject(path);
        }

        public string GetValue(string path)
        {
            return GetObject(path) as string;
        }

        private object GetObject(string path)
        {
            // A node is walked into while path segments remain. Any other value that is not a list
            // ends the walk, even if path segments remain. In that case the prefix that was reached
            // is logged.
            string[] subNodes = path.Split('>');
            XMLNode node = this;
            XMLNodeList nodeList = null;
            bool isArray = false;

            for (int i = 0; i < subNodes.Length; ++i)
            {
                if (isArray)
                {
                    // E.g. "items>0>name": "items" finds a list, "0" picks its first node, and
                    // "name" is then read from that node.
                    node = (XMLNode)nodeList[int.Parse(subNodes[i])];
                    isArray = false;
                }
                else
                {
                    object newObject = node[subNodes[i]];
                    if (newObject is ArrayList)
                    {
                        nodeList = (XMLNodeList)newObject;
                        isArray = true;
                    }
                    else if (newObject is XMLNode && i != subNodes.Length - 1)
                    {
                        node = (XMLNode)newObject;
                    }
                    else
                    {
                        // A missing key also lands here and returns null; the logged path starts
                        // with '>', e.g. ">a>b".
                        if (i != subNodes.Length - 1)
                        {
                            string buildPath = string.Empty;
                            for (int j = 0; j <= i; ++j)
                            {
                                buildPath += ">" + subNodes[j];
                            }
                            Debug.Log("xml path search truncated. Wanted: " + path + " got: " + buildPath);
                        }
                        return newObject;
                    }

                }
            }

            // A path ending on a list segment returns the list; one ending on an index returns the
            // picked node.
            if (isArray)
            {
                return nodeList;
            }

            return node;
        }

    }

    public class XMLNodeList : ArrayList
    {

    }
