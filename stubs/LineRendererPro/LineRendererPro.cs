// Stand-in for Line Renderer Pro (TheKnightsOfUnity): the line's points as plain state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TheKnightsOfUnity.LineRendererPro
{
    public class LineRendererPro : MonoBehaviour
    {
        [Serializable]
        public class LinePoint
        {
            public Vector3 position;
        }

        public List<LinePoint> linePoints = new List<LinePoint>();
    }
}
