namespace SOCConverter
{
    public abstract class GraphicConverter : TextualConverter
    {
    }
}
