/*
 * Plain struct of product strings; price is kept as text, not a number.
 */
using UnityEngine;

public struct LoadedIAPData
{
    public string id;
    public string productIdentifier;
    public string title;
    public string price;
    public string description;
    public string currencyCode;
}
