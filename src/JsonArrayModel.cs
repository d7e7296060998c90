/*
 * Holds one entry's panel type text and its path, filled from JSON.
 */
using UnityEngine;

public class JsonArrayModel {

    public string panelTypeString;

    public string path;
}
