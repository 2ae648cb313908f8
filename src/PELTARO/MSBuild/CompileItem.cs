/*
 * Holds one source path for compilation, kept exactly as passed in, in the public Path field.
 */
using UnityEngine;

namespace PELTARO.MSBuild{
    public class CompileItem{
        public string Path;
        public CompileItem(string path){
            Path = path;
        }
    }
}
