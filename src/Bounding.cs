/*
 * Holds a tracked rectangle with an appearance count and two status flags, all as public fields.
 */
using TGMTcs;
using System.Drawing;
using System.Windows.Forms;

namespace FaceKYC_UI
{
    class Bounding
    {
        public Rectangle rect;
        public int numAppear = 0;
        public bool isOverlapOutside = false;
        public bool isRecognizing = false;
        public Bounding()
        {
        }
    }
}
