/*
 * One page button: text keyed by string, a page to go to, and PDF options.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelPageButtonData : PanelPageComponentData
{
    public Dictionary<string, string> text { get; set; }
    public string page_to_go { get; set; }
    public bool opens_pdf { get; set; }
    public int pdf_page { get; set; }
}
