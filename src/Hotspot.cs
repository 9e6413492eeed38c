/*
 * Read-only record of one hotspot: its identifier, title, placement, the command it runs, and an
 * integer type that HotspotController uses as an index into its icon table.
 */
using UnityEngine;

public class Hotspot
{
    public string ID { get; private set; }
    public string Title { get; private set; }
    public TransformProperties TP { get; private set; }
    public Command Command { get; private set; }
    public int HotspotType { get; private set; }

    public Hotspot(string id, string title, TransformProperties tp, Command command, int hotspot_type)
    {
        this.ID = id;
        this.Title = title;
        this.TP = tp;
        this.Command = command;
        this.HotspotType = hotspot_type;
    }
}
