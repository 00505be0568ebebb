    /*
     * Parses a JSON text into a Hashtable by scanning it once, character by character. Objects
     * become Hashtables and arrays become ArrayLists. Every scalar is kept as its raw text, so
     * numbers and true/false arrive as strings. A stack holds the enclosing containers: an opening
     * bracket pushes the current one and descends, and a closing one pops back. Text is gathered
     * between quotes or separators and flushed into the current container on a comma or closing
     * bracket.
     */
    using UnityEngine;
    using System.Collections;

    public class JSON : MonoBehaviour
    {
        public static Hashtable ParseJSON(string json)
        {
            Hashtable Dict = new Hashtable();

            // Containers to return to on close; each entry is a Hashtable or an ArrayList, and the
            // pop uses that type to decide whether it is back in an object or an array.
            ArrayList Stack = new ArrayList();
            ArrayList ArrayData = new ArrayList();

            char QUOTE = "\""[0];
            char TAB = "\t"[0];
            char NEWLINE = "\n"[0];
            bool ISOPEN = false;
            // Set when a quoted string closes, so an empty string "" still gets flushed as a
            // value.
            bool STARTED = false;

            string activeText = string.Empty;
            string activeTag = string.Empty;

            bool isInArray = false;

            // Starts at 1 and stops before the last character, so the outer braces are skipped and
            // the root Dict is filled directly. E.g. {"a":["x"]}: "a" becomes the tag at ':', '['
            // pushes the root and stores a new list under "a", and ']' flushes "x" into it and
            // pops back to the root.
            for (int i = 1; i < json.Length - 1; ++i)
            {
                char c = json[i];

                // Handle quotes
                if (c == QUOTE)
                {
                    // opening end of quote
                    if (ISOPEN)
                    {
                        ISOPEN = false;
                        STARTED = true;
                    }
                    else
                    {
                        ISOPEN = true;
                        activeText = string.Empty;
                    }
                    continue;
                }

                // If we are in a quote we should stop here
                if (ISOPEN)
                {
                    // Inside quotes every character, commas and brackets included, is taken
                    // literally.
                    activeText += c;
                    continue;
                }

                // Handle opening nodes
                if (c == "{"[0])
                {
                    if (isInArray)
                    {
                        // An object inside an array is appended to the list, and the list is
                        // pushed so the object's closing brace returns to the array.
                        Dict = new Hashtable();
                        ArrayData.Add(Dict);
                        Stack.Add(ArrayData);
                        isInArray = false;
                    }
                    else
                    {
                        // A nested object value is stored under the pending tag; the parent is
                        // pushed and the new table becomes current.
                        Dict[activeTag] = new Hashtable();
                        Stack.Add(Dict);
                        Dict = (Hashtable)Dict[activeTag];
                        activeTag = string.Empty;
                    }
                }
                // Handle opening array
                else if (c == "["[0])
                {
                    if (isInArray)
                    {
                        // Nested array: the outer list is pushed and the new inner list becomes
                        // current.
                        ArrayData.Add(new ArrayList());
                        Stack.Add(ArrayData);
                        ArrayData = (ArrayList)ArrayData[ArrayData.Count - 1];
                    }
                    else
                    {
                        ArrayData = new ArrayList();
                        Stack.Add(Dict);
                        Dict[activeTag] = ArrayData;
                        activeTag = string.Empty;
                    }
                    isInArray = true;
                }
                // Handles closing nodes -- assumes that if we are not in an array, we are in a dict
                else if (c == "]"[0] || c == "}"[0])
                {
                    // flush current buffer
                    if (STARTED || activeText != string.Empty)
                    {
                        if (isInArray)
                        {
                            ArrayData.Add(activeText);
                        }
                        else
                        {
                            Dict[activeTag] = activeText;
                            activeTag = string.Empty;
                        }
                        STARTED = false;
                        activeText = string.Empty;
                    }

                    // Pops the enclosing container; its type restores whether the scanner is in an
                    // object or an array.
                    object last = Stack[Stack.Count - 1];
                    Stack.RemoveAt(Stack.Count - 1);

                    if (last is Hashtable)
                    {
                        Dict = (Hashtable)last;
                        isInArray = false;
                    }
                    else
                    {
                        ArrayData = (ArrayList)last;
                        isInArray = true;
                    }
                }
                // Handle value splitter
                else if (c == ":"[0])
                {
                    // The text before the colon becomes the key for the next value.
                    activeTag = activeText;
                    STARTED = false;
                    activeText = string.Empty;
                }
                // Handle data splitter
                else if (c == ","[0])
                {
                    // flush current
                    if (STARTED || activeText != string.Empty)
                    {
                        if (isInArray)
                        {
                            ArrayData.Add(activeText);
                        }
                        else
                        {
                            Dict[activeTag] = activeText;
                            activeTag = string.Empty;
                        }
                        STARTED = false;
                        activeText = string.Empty;
                    }
                }
                // Handle escape cases
                else if (c == TAB || c == NEWLINE)
                {
                    // Only tab and newline are dropped; spaces outside quotes stay in the
                    // collected text, so ": 1" yields " 1".
                    continue;
                }
                // Default - add char to the current buffer
                else
                {
                    activeText += c;
                }
            }

            // Flushes a trailing value that no comma or closing bracket followed.
            if (STARTED || activeText != string.Empty)
            {
                if (isInArray)
                {
                    ArrayData.Add(activeText);
                }
                else
                {
                    Dict[activeTag] = activeText;
                    activeTag = string.Empty;
                }
                STARTED = false;
            }

            // With balanced brackets every pop has returned Dict to the root table.
            return Dict;
        }


    }
