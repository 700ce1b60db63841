/*
 * Declares the empty class Appear, which has no members.
 */
namespace FaceKYC_UI
{
    class Appear
    {
    }
}
