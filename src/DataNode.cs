/*
 * One item of the map data: its url in the menu, the object it puts on the map and how it is drawn.
 */
public class DataNode
{
    public string Url;
    public Track MapObject;
    public NodeBehaviour Behaviour = new NodeBehaviour();
}
