/*
 * Tracks one graphic element's padding size and two flags: the size grows with UpdatePaddingSize,
 * drops to zero with ResetPaddingSize, which also sets PaddingReset, and shrinks with
 * AdjustShrtCktPaddingSize.
 */
using System.Diagnostics.CodeAnalysis;

namespace SOCConverter
{
    /// <summary>
    /// Contains the graphic element data required for
    /// calculation of override index.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GraphicElementType
    {
        public int PaddingSize { get; private set; }
        public bool LastShortCircuit { get; private set; }
        public bool PaddingReset { get; private set; }

        public GraphicElementType(int size)
        {
            PaddingSize = size;
            LastShortCircuit = false;
            PaddingReset = false;
        }

        ~GraphicElementType()
        {
        }

        /// <summary>
        /// Adds to the current size instead of replacing it, so repeated updates for one cell
        /// accumulate.
        /// </summary>
        public void UpdatePaddingSize(int size)
        {
            PaddingSize += size;
        }

        public void ResetPaddingSize()
        {
            PaddingSize = 0;
            PaddingReset = true;
        }

        public void SetlastShortCircuit(bool lastShrtCkt)
        {
            LastShortCircuit = lastShrtCkt;
        }

        public void AdjustShrtCktPaddingSize(int size)
        {
            // Clamps at zero: PaddingSize 3 with size 5 gives 0, not -2.
            if ((PaddingSize - size) < 0)
            {
                PaddingSize = 0;
            }
            else
            {
                PaddingSize -= size;
            }
        }
    }
}
