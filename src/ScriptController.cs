/*
 * Serializable subclass of TemplateScriptController that declares nothing of its own.
 */
using UnityEngine;
using System;

[Serializable()]
public class ScriptController : TemplateScriptController {}
