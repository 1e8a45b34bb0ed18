/*
 * Stores a grid of booleans as an asset. The grid is serialized as a flat array in row order,
 * sized dimensionX by dimensionY. OutputPattern exposes a cached two-dimensional copy indexed [x,
 * y], which is rebuilt from the flat array when missing or when the dimensions change. SetBit
 * writes a bit to both so they stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalroVel.Objects
{
    /// <summary>
    /// Defines a <see cref="PatternObjectScript"/> object.
    /// </summary>
    [CreateAssetMenu(fileName = "Pattern", menuName = "ZalroVel/Pattern")]
    public class PatternObjectScript : ScriptableObject
    {
        #region public properties

        /// <summary>
        /// Defines the minimum level.
        /// </summary>
        public uint MinimumLevel { get { return minimumLevel; } }

        #endregion public properties

        #region private fields

        [SerializeField]
        private uint minimumLevel = 1;

        [SerializeField]
        private uint dimensionX = 3;

        [SerializeField]
        private uint dimensionY = 3;

        /// <summary>
        /// Flat storage: cell (x, y) lives at index x + y * dimensionX.
        /// </summary>
        [SerializeField, HideInInspector]
        private bool[] pattern;

        /// <summary>
        /// Not serialized, so it is built again from the flat array on first use after loading.
        /// </summary>
        private bool[,] outputPattern;

        #endregion private fields

        #region private methods

        /// <summary>
        /// Defines the pattern array.
        /// </summary>
        private bool[] Pattern
        {
            get
            {
                uint size = dimensionX * dimensionY;

                if (pattern == null)
                {
                    pattern = new bool[size];
                }
                else if (pattern.Length != dimensionX * dimensionY)
                {
                    var list = new List<bool>(pattern);

                    while (list.Count > size)
                    {
                        list.RemoveAt(list.Count - 1);
                    }

                    while (list.Count < size)
                    {
                        list.Add(false);
                    }

                    pattern = list.ToArray();

                    list.Clear();
                }

                return pattern;
            }
        }

        /// <summary>
        /// Defines the output pattern.
        /// </summary>
        public bool[,] OutputPattern
        {
            get
            {
                if (outputPattern == null)
                {
                    InitOutputPattern();
                }
                else if (outputPattern.GetLength(0) != dimensionX || outputPattern.GetLength(1) != dimensionY)
                {
                    InitOutputPattern();
                }

                return outputPattern;
            }
        }

        /// <summary>
        /// Initialize the output pattern.
        /// </summary>
        private void InitOutputPattern()
        {
            outputPattern = new bool[dimensionX, dimensionY];

            for (int x = 0; x < dimensionX; x++)
            {
                for (int y = 0; y < dimensionY; y++)
                {
                    // Example: with dimensionX 3, cell (2, 1) reads flat index 2 + 1 * 3 = 5.
                    outputPattern[x, y] = Pattern[x + y * dimensionX];
                }
            }
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// Set a bit to a given state.
        /// </summary>
        /// <param name="x">Column</param>
        /// <param name="y">Row</param>
        /// <param name="state">State</param>
        public void SetBit(uint x, uint y, bool state)
        {
            // Coordinates outside the grid are ignored.
            if (x < dimensionX && y < dimensionY)
            {
                // The flat array is written first, so if OutputPattern has to be rebuilt, it
                // already reads the new bit.
                Pattern[x + y * dimensionX] = state;
                OutputPattern[x, y] = state;
            }
        }

        #endregion public methods
    }
}
