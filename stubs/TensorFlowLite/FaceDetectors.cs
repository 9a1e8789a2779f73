// Stand-in for the face, face-mesh and iris detectors of the TensorFlow Lite plugin for Unity
// (TensorFlowLite.FaceDetect, FaceMesh, IrisDetect), a device library. Device stand-in: the models
// are not run. Invoke reads nothing from the picture, and the results say nothing was detected:
// FaceDetect.GetResults is empty, FaceMesh.GetResult has a score of 0 and no points, and
// IrisDetect.GetResult has all its points at zero. The callers must handle "no face".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TensorFlowLite
{
    public class FaceDetect : IDisposable
    {
        public class Result
        {
            public float score;
            public Rect rect;
        }

        private readonly Interpreter interpreter;

        public FaceDetect(string modelPath)
        {
            interpreter = new Interpreter(FileUtil.LoadFile(modelPath));
        }

        public void Invoke(Texture inputTex)
        {
            interpreter.Invoke();
        }

        // No face is ever found: the list is empty.
        public List<Result> GetResults(float scoreThreshold = 0.7f, float iouThreshold = 0.3f)
        {
            return new List<Result>();
        }

        public void Dispose()
        {
            interpreter.Dispose();
        }
    }

    public class FaceMesh : IDisposable
    {
        public class Result
        {
            public float score;
            public Vector3[] keypoints = new Vector3[0];
        }

        private readonly Interpreter interpreter;

        public FaceMesh(string modelPath)
        {
            interpreter = new Interpreter(FileUtil.LoadFile(modelPath));
        }

        public void Invoke(Texture inputTex, FaceDetect.Result face)
        {
            interpreter.Invoke();
        }

        // Score 0, no points: no face.
        public Result GetResult()
        {
            return new Result();
        }

        public void Dispose()
        {
            interpreter.Dispose();
        }
    }

    public class IrisDetect : IDisposable
    {
        public class Result
        {
            // The iris centre first, then its edge; all at zero when nothing was detected.
            public Vector2[] irislandmark = new Vector2[5];
        }

        private readonly Interpreter interpreter;

        public IrisDetect(string modelPath)
        {
            interpreter = new Interpreter(FileUtil.LoadFile(modelPath));
        }

        public void Invoke(Texture inputTex, int[] eyeIndices, FaceDetect.Result face, FaceMesh.Result mesh, int sign)
        {
            interpreter.Invoke();
        }

        public Result GetResult(int sign = 1)
        {
            return new Result();
        }

        public void Dispose()
        {
            interpreter.Dispose();
        }
    }
}
