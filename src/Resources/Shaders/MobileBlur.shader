// Placeholder for the mobile blur shader; the engine stand-in draws nothing.
Shader "Hidden/FastBlur" { SubShader { Pass { } } }
