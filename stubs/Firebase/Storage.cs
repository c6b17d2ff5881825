// Stand-in for Firebase Storage: imported by the scripts, nothing in it used; one small type keeps the namespace existing.
namespace Firebase.Storage
{
    public sealed class FirebaseStorage { }
}
