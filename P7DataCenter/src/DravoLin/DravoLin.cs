namespace P7DataCenter.DravoLin
{
    public partial class DravoLin
    {
    }
}
