using System;
using System.Runtime.InteropServices;

namespace com.torrimex.rte.util {
	class MarshalUtils {
		// get the array as IntPtr representation
		// use statement / int: for handle scenario. Can be done for structs also in similar way
		internal static IntPtr MarshalToIntPtr(Array array) {
			int length = array.Length;
			int elementSize = System.Runtime.InteropServices.Marshal.SizeOf(array.GetType().GetElementType());
			Type arrayType = array.GetType().GetElementType();

			IntPtr rRoot = IntPtr.Zero;

            // The caller owns this block and must release it with FreeIntPtr. An empty array still
            // gets an allocation of zero bytes.
            rRoot = System.Runtime.InteropServices.Marshal.AllocHGlobal(elementSize * length);

            TypeCode typeCode = Type.GetTypeCode(arrayType);
			// Element i starts at byte i * elementSize. For example, with 4-byte ints, index 3 starts
			// at offset 12.
			for (int i = 0; i < length; i++) {
				switch (typeCode) {
                    // Struct element types have TypeCode.Object, so each one is copied with
                    // StructureToPtr.
                    case TypeCode.Object:
                        System.Runtime.InteropServices.Marshal.StructureToPtr(array.GetValue(i), (IntPtr)(rRoot.ToInt64() + (i * elementSize)), false);
						break;
                    case TypeCode.Int32:
                        System.Runtime.InteropServices.Marshal.WriteInt32((IntPtr)(rRoot.ToInt64() + (i * elementSize)), (int)array.GetValue(i));
						break;
				}
			}
			return rRoot;
		}
		// assuming that the array has been already allocated.
		// will unmarshal from source to target array
		internal static void UnMarshalToArray(IntPtr rRoot, Array array) {
			// The length of the target array decides how many elements are read, so rRoot must
			// hold at least Length * element size bytes.
			int length = array.Length;
			Type arrayType = array.GetType().GetElementType();

			int elementSize = System.Runtime.InteropServices.Marshal.SizeOf(arrayType);
            TypeCode typeCode = Type.GetTypeCode(arrayType);

			for (int i = 0; i < length; i++) {
				switch (typeCode) {
                    case TypeCode.Object:
                        array.SetValue(System.Runtime.InteropServices.Marshal.PtrToStructure((IntPtr)(rRoot.ToInt64() + (i * elementSize)), arrayType), i);
						break;
                    case TypeCode.Int32:
                        array.SetValue(System.Runtime.InteropServices.Marshal.ReadInt32(rRoot, i * elementSize), i);
						break;
                    case TypeCode.Boolean:
                        // Each flag is read as a 4-byte int at its element offset, and any nonzero
                        // value becomes true.
                        array.SetValue(System.Runtime.InteropServices.Marshal.ReadInt32(rRoot, i * elementSize) != 0, i);
						break;
				}
			}
		}

		internal static Object UnMarshalIntPtrToObject(IntPtr rRoot, Type structureType) {
			// rRoot must point to memory laid out as structureType.
			return System.Runtime.InteropServices.Marshal.PtrToStructure(rRoot, structureType);
		}

        internal static int SizeOf(Type type)
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(type);
        }

        internal static IntPtr AllocIntPtr(int bytes)
        {
            return System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes);
        }

        internal static void FreeIntPtr(IntPtr rRoot)
        {
            // Only pass memory that came from AllocIntPtr or MarshalToIntPtr.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(rRoot);
        }

        internal static void MarshalObjectToIntPtr(Object structure, IntPtr intptr, bool deleteOld)
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr(structure, intptr, deleteOld);
        }
	}
}
