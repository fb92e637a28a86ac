/*
 * Generic factories that pick a handler for an address, tag or type by reflection. On every
 * request a factory scans the executing assembly for non-abstract types implementing its interface
 * and keys them by lower-case name. It then calls each type's static GetInstance and IsMatch until
 * one returns true, and returns that singleton cast to T. With no match it uses the null object of
 * the matching base class. Handler classes therefore need a public static GetInstance and a single
 * public IsMatch with the expected parameters. Only VariableTagGenFactory keeps the model passed
 * to SetUnityModel.
 */
using System.Reflection;
using UnityDataModelInterfaces;
using SOCUtility.VariableManager.VariableTagGenerator;
using SOCUtility.VariableManager.VariableAddrGenerator;
using SOCUtility.VariableManager.PushPullGenerator;
using SOCUtility.VariableManager.VariableTypeGenerator;
using System.Collections.Generic;
using SOCUtility.Interfaces;
using System;

namespace SOCUtility.VariableManager.VariableFactory
{
    public class VariableAddrGenFactory<T> : IVariableFactory<T>
    {
        /// <summary>
        /// Rebuilt on each GetDirectAddressHandler call, so the factory keeps nothing between calls
        /// beyond this last scan.
        /// </summary>
        private Dictionary<string, Type> _varTypeGenTypes;

        public T GetDirectAddressHandler(string directAddress)
        {
            LoadAllPossibleTypes();
            // T must be a type the chosen singleton can be cast to, or the cast throws
            // InvalidCastException. Exceptions from reflection are not caught here.
            return (T)GetTypeToCreate(directAddress).GetMethod("GetInstance").Invoke(null, null);
        }

        private Type GetTypeToCreate(string directAddress)
        {
            foreach (var keyValPair in _varTypeGenTypes)
            {
                // Static GetInstance is invoked with no target. The singleton it returns then
                // becomes the target for IsMatch, which a static IsMatch ignores.
                var instance = keyValPair.Value.GetMethod("GetInstance").Invoke(null, null);
                // The boxed bool becomes "True" or "False" and is parsed back; a parse failure
                // leaves result false.
                bool.TryParse(keyValPair.Value.GetMethod("IsMatch").Invoke(instance, new object[] { directAddress }).ToString(), out bool result);
                // The first matching type wins. If two handlers accept the same address, the one
                // reached first in the dictionary's enumeration is used.
                if (result)
                {
                    return keyValPair.Value;
                }
            }
            // The type of the shared null object, whose static GetInstance returns that same
            // object to the caller.
            return BaseVariableAddrGenerator.NullObjectReference.GetType();
        }

        private void LoadAllPossibleTypes()
        {
            _varTypeGenTypes = new Dictionary<string, Type>();

            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                // GetInterface looks the interface up by its full name. The nested null object
                // classes are concrete and so are included, but their IsMatch never returns true.
                if (!type.IsAbstract && type.GetInterface(typeof(IVariableAddrGenerator).ToString())
                    != null)
                {
                    // Dictionary.Add throws ArgumentException if two qualifying types share a name
                    // ignoring case, such as the same class name in two namespaces.
                    _varTypeGenTypes.Add(type.Name.ToLower(), type);
                }
            }
        }
        public void SetUnityModel(IUnityModel unityModel)
        {
        }
    }
  

    public class VariableSingleDimArrPushPullGenFactory<T> : IDataTypeFactory<T>
    {
        private Dictionary<string, Type> _varDataTypeGenTypes;

        private void LoadAllPossibleTypes()
        {
            _varDataTypeGenTypes = new Dictionary<string, Type>();

            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!type.IsAbstract && type.GetInterface(typeof(IDataTypePushPullGenerator).ToString())
                    != null)
                {
                    _varDataTypeGenTypes.Add(type.Name.ToLower(), type);
                }
            }
        }

        /// <summary>
        /// Each IsMatch receives both the tag and its declared type, so the date generators can
        /// tell "DATE" from "ARRAY[1..5] OF DATE".
        /// </summary>
        public T GetVariableDataTypeHandler(string variableTag, string variableType)
        {
            LoadAllPossibleTypes();
            return (T)GetTypeToCreate(variableTag, variableType).GetMethod("GetInstance").Invoke(null, null);
        }
        private Type GetTypeToCreate(string variableTag, string variableType)
        {
            foreach (var keyValPair in _varDataTypeGenTypes)
            {
                var instance = keyValPair.Value.GetMethod("GetInstance").Invoke(null, null);
                bool.TryParse(keyValPair.Value.GetMethod("IsMatch").Invoke(instance,
                    new object[] { variableTag, variableType }).ToString(), out bool result);
                if (result)
                {
                    return keyValPair.Value;
                }
            }
            return BaseDataTypePushPullGenerator.NullObjReference.GetType();
        }
    }
   

    public class VariableInvalidDescPushPullGenFactory<T> : IVariableFactory<T>
    {
        private Dictionary<string, Type> _varTypeGenTypes;

        public T GetDirectAddressHandler(string directAddress)
        {
            LoadAllPossibleTypes();
            return (T)GetTypeToCreate(directAddress).GetMethod("GetInstance").Invoke(null, null);
        }

        private Type GetTypeToCreate(string directAddress)
        {
            foreach (var keyValPair in _varTypeGenTypes)
            {
                var instance = keyValPair.Value.GetMethod("GetInstance").Invoke(null, null);
                bool.TryParse(keyValPair.Value.GetMethod("IsMatch").Invoke(instance, new object[] { directAddress }).ToString(), out bool result);
                if (result)
                {
                    return keyValPair.Value;
                }
            }
            // Unmatched descriptions resolve to the plain push/pull null object, whose
            // GeneratePullPushStatement returns an empty string.
            return BaseVariablePushPullGenerator.NULL.GetType();
        }

        private void LoadAllPossibleTypes()
        {
            _varTypeGenTypes = new Dictionary<string, Type>();

            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!type.IsAbstract && type.GetInterface(typeof(IPushPullGenerator).ToString())
                    != null)
                {
                    _varTypeGenTypes.Add(type.Name.ToLower(), type);
                }
            }
        }

        public void SetUnityModel(IUnityModel unityModel)
        {
        }
       
    }

    public class VariableTagGenFactory<T> : IVariableFactory<T>
    {
        private Dictionary<string, Type> _varNameGenTypes;

        /// <summary>
        /// Set through SetUnityModel; unlike the other factories, this one keeps the model.
        /// </summary>
        public IUnityModel UnityModel { get; set; }

        public T GetDirectAddressHandler(string directAddress)
        {
            LoadAllPossibleTypes();
            return (T)GetTypeToCreate(directAddress).GetMethod("GetInstance").Invoke(null, null);
        }

        private Type GetTypeToCreate(string directAddress)
        {
            foreach (var keyValPair in _varNameGenTypes)
            {
                var instance = keyValPair.Value.GetMethod("GetInstance").Invoke(null, null);
                bool.TryParse(keyValPair.Value.GetMethod("IsMatch").Invoke(instance, new object[] { directAddress }).ToString(), out bool result);
                if (result)
                {
                    return keyValPair.Value;
                }
            }
            // Addresses that no tag generator accepts resolve to the null object of
            // BaseVariableTagGenerator.
            return BaseVariableTagGenerator.NullObjReference.GetType();
        }

        private void LoadAllPossibleTypes()
        {
            _varNameGenTypes = new Dictionary<string, Type>();

            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!type.IsAbstract && type.GetInterface(typeof(IVariableTagGenerator).ToString())
                    != null)
                {
                    _varNameGenTypes.Add(type.Name.ToLower(), type);
                }
            }
        }

        public void SetUnityModel(IUnityModel unityModel)
        {
            UnityModel = unityModel;
        }
    }

    public class VariableTypeGenFactory<T> : IVariableFactory<T>
    {
        private Dictionary<string, Type> _varTypeGenTypes;

        public T GetDirectAddressHandler(string directAddress)
        {
            LoadAllPossibleTypes();
            return (T)GetTypeToCreate(directAddress).GetMethod("GetInstance").Invoke(null, null);
        }

        private Type GetTypeToCreate(string directAddress)
        {
            foreach (var keyValPair in _varTypeGenTypes)
            {
                var instance = keyValPair.Value.GetMethod("GetInstance").Invoke(null, null);
                bool.TryParse(keyValPair.Value.GetMethod("IsMatch").Invoke(instance, new object[] { directAddress }).ToString(), out bool result);
                if (result)
                {
                    return keyValPair.Value;
                }
            }
            return BaseVariableTypeGenerator.NullObjectReference.GetType();
        }

        private void LoadAllPossibleTypes()
        {
            _varTypeGenTypes = new Dictionary<string, Type>();

            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!type.IsAbstract && type.GetInterface(typeof(IVariableTypeGenerator).ToString())
                    != null)
                {
                    _varTypeGenTypes.Add(type.Name.ToLower(), type);
                }
            }
        }
        public void SetUnityModel(IUnityModel unityModel)
        {
        }
    }
}
