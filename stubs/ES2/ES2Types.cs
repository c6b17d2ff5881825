// Stand-in for Easy Save 2's ES2Types namespace: imported by the scripts, nothing in it used; one marker type keeps it existing.
namespace ES2Types
{
    public static class ES2TypesStandIn { }
}
