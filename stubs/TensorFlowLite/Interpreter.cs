// Stand-in for TensorFlowLite.Interpreter and InterpreterOptions (the TensorFlow Lite plugin for Unity,
// a device library with native code). Device stand-in: the models are not run. The interpreter keeps
// the calls made on it, and Invoke computes nothing: every output tensor reads back as zeros, which the
// callers take as "nothing detected" (a score of 0).
using System;
using System.Collections.Generic;

namespace TensorFlowLite
{
    public class InterpreterOptions : IDisposable
    {
        public int threads { get; set; }

        // Nothing runs on a GPU here: the delegate is accepted and ignored.
        public void AddGpuDelegate()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Interpreter : IDisposable
    {
        private readonly byte[] model;
        private readonly InterpreterOptions options;
        private readonly Dictionary<int, int[]> inputShapes = new Dictionary<int, int[]>();
        private readonly Dictionary<int, Array> inputs = new Dictionary<int, Array>();
        private bool allocated;
        private bool disposed;

        public Interpreter(byte[] modelData)
            : this(modelData, null)
        {
        }

        public Interpreter(byte[] modelData, InterpreterOptions options)
        {
            model = modelData ?? new byte[0];
            this.options = options ?? new InterpreterOptions();
        }

        public void ResizeInputTensor(int inputTensorIndex, int[] inputTensorShape)
        {
            ThrowIfDisposed();
            inputShapes[inputTensorIndex] = (int[])inputTensorShape.Clone();
            allocated = false;
        }

        public void AllocateTensors()
        {
            ThrowIfDisposed();
            allocated = true;
        }

        public void SetInputTensorData(int inputTensorIndex, Array inputTensorData)
        {
            ThrowIfDisposed();
            inputs[inputTensorIndex] = inputTensorData;
        }

        // Runs nothing: the model is not evaluated here.
        public void Invoke()
        {
            ThrowIfDisposed();
        }

        // Fills the caller's array with zeros: no result.
        public void GetOutputTensorData(int outputTensorIndex, Array outputTensorData)
        {
            ThrowIfDisposed();
            if (outputTensorData != null)
            {
                Array.Clear(outputTensorData, 0, outputTensorData.Length);
            }
        }

        public void Dispose()
        {
            disposed = true;
        }

        private void ThrowIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("Interpreter");
            }
        }
    }

    public static class FileUtil
    {
        // Reads the model file. The models are not shipped with the project and are never run here,
        // so a missing file gives an empty model instead of failing.
        public static byte[] LoadFile(string path)
        {
            if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
            {
                return System.IO.File.ReadAllBytes(path);
            }
            return new byte[0];
        }
    }
}
