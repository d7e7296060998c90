/*
 * Holds a nullable price with a private setter and runs a LINQ to XML query that joins products to
 * suppliers and logs the matches.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Xml.Linq;



public class chapter01 : MonoBehaviour 
{
    public chapter01()
    {
    }

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	/// <summary>
	/// Null until assigned, and only this class can assign it, since the setter is private.
	/// </summary>
	private decimal? price;

	public decimal? Price
	{
		get{return price;}
		private set{ price = value;}
	}


	//延迟加载
	private void ShowXML()
	{
		XDocument xdoc = XDocument.Load ("data");

		// Joins on SupplierID read as int; that cast throws when an element lacks the attribute.
		var ss = from p in xdoc.Descendants ("Product") join s in xdoc.Descendants ("Supplier") on (int)p.Attribute ("SupplierID") equals (int)s.Attribute ("SupplierID") select new {p,s};
		// Keeps the pairs whose product Price exceeds 10; the (decimal) cast throws if Price is
		// missing.
		var aa = from a in ss where (decimal)a.p.Attribute("Price") > 10 select a;
		// Sorts by supplier name, then by product name, and projects just the two names.
		var tt = aa.OrderBy (a => (string)a.s.Attribute ("Name")).ThenBy (a => (string)a.p.Attribute ("Name")).Select (a => new { SupplierName = (string)a.s.Attribute ("Name"), ProductName = (string)a.p.Attribute ("Name") });
		foreach (var t in tt) 
		{
			Debug.Log (string.Format ("Supplier={0};Product{1}", t.SupplierName, t.ProductName));
		}
	}
}
