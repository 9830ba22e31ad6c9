/*
 * Connects the script functions of the "modules.sprites" group to the sprite operations in
 * GameScriptHandler.Modules.Sprites. RegisterModules builds a list of named, typed parameters for
 * each script function and passes it, with a handler delegate, to
 * BrileDexManager.Solver.Instance.RegisterSolver. Each Hnd_ method receives the argument values as
 * a positional list. It converts each value with CastToString, CastToInt, CastToFloat or
 * CastToBool and forwards them to one Modules.Sprites call. Some names, such as addSlide,
 * queueTween and fromStretchedImage, are registered more than once with different parameter lists.
 * Only defineFrame hands a value back to the script; every other handler returns null.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using GameScriptHandler.Modules;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
  /// <summary>
  /// Holds no state of its own, since every member is static. The link between registration and
  /// handlers is the parameter order: RegisterModules declares it, and the Hnd_ methods read the
  /// values back by index.
  /// </summary>
  static class Sprites
  {
    /// <summary>
    /// Makes 29 RegisterSolver calls, all under the group "modules.sprites". Each call pairs a
    /// Documented name with a DocumentedParameter array and a handler. The array order is the index
    /// order the handler reads, so adding, removing or reordering a parameter here needs the same
    /// change in the matching Hnd_ method.
    /// </summary>
    public static void RegisterModules()
    {
      // A new list is built for each entry and turned into an array with ToArray at the moment of
      // registration. Reassigning the parameters variable later does not touch arrays that have
      // already been registered.
      var parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // id is index 0, top is index 1 and left is index 2. Hnd_createSlideShowSprite reads
          // index 2 before index 1, so the call receives left before top.
          ElementName = "id",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "top",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "left",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "scale",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "zindex",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // Binds createSlideShowSprite to Hnd_createSlideShowSprite with five parameters. The handler
      // reads exactly indices 0 to 4.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "createSlideShowSprite",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_createSlideShowSprite);

      // addSpriteSheet
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Six parameters, forwarded in this exact order by Hnd_addSpriteSheet. The first four
          // are strings and the last two, textureRows and textureColumns, are ints.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "spriteSheetId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "cmName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "textureId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "textureRows",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "textureColumns",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // Binds addSpriteSheet. The handler returns null, so the script receives no value from this
      // call.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "addSpriteSheet",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_addSpriteSheet);

      // defineFrame
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // spriteNo (index 2) and duration (index 3) are converted with CastToInt. spriteId and
          // spriteSheetId stay strings.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "spriteSheetId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "spriteNo",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "duration",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // The handler for this entry is the only one that returns a value: the int produced by
      // DefineFrame. That int has the same declared type as the frameId parameter of the first
      // addSlide entry below.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "defineFrame",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_defineFrame);

      // addSlide
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Shape for the first addSlide entry: two string ids followed by a single int frameId.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "spriteSheetId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "frameId",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // First of two registrations named addSlide. This one takes an int third parameter and is
      // handled by Hnd_addSlide.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "addSlide",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_addSlide);

      // addSlide Alt01
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Same names and order as the first addSlide entry, except the third parameter is the
          // string frameIds instead of the int frameId.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "spriteSheetId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "frameIds",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Second addSlide entry. It shares its name with the one above, differs only in the type of
      // the third parameter, and is bound to the separate handler Hnd_addSlide_Alt01.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "addSlide",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_addSlide_Alt01);

      // addSlideByPos
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Identical parameter shape to the string form of addSlide: spriteId, spriteSheetId and
          // a frameIds string.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "spriteSheetId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "frameIds",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Binds addSlideByPos to Hnd_addSlideByPos, which calls Modules.Sprites.AddSlideByPos rather
      // than AddSlide.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "addSlideByPos",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_addSlideByPos);

      // playSlideShow
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Seven parameters: three strings, three ints (fullLoops, extraFrames, speed) and the
          // bool hideWhenDone at index 6.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "spriteSheetId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "linkedAction",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "fullLoops",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "extraFrames",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "speed",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "hideWhenDone",
          ElementType = "bool",
          ElementDocumentation = ""
        }
      };
      // Binds playSlideShow. Hnd_playSlideShow forwards all seven values in declared order.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "playSlideShow",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_playSlideShow);

      // pauseSlideShow
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // A sprite id and a bool. Hnd_pauseSlideShow passes the bool unchanged as the second
          // argument.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "paused",
          ElementType = "bool",
          ElementDocumentation = ""
        }
      };
      // Binds pauseSlideShow to Hnd_pauseSlideShow.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "pauseSlideShow",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_pauseSlideShow);

      // visible
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // The script name visible is used both for the function and for its bool parameter.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "visible",
          ElementType = "bool",
          ElementDocumentation = ""
        }
      };
      // The visible entry is handled by Hnd_visible, which calls Modules.Sprites.SetVisible.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "visible",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_visible);

      // layer
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Both values stay strings. layerName is passed through without conversion.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "layerName",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Binds layer to Hnd_layer, which forwards spriteId and layerName to Modules.Sprites.Layer.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "layer",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_layer);

      // scale
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // scaleW and scaleH are separate floats, so width and height can be given different
          // factors.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "scaleW",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "scaleH",
          ElementType = "float",
          ElementDocumentation = ""
        }
      };
      // Binds scale to Hnd_scale.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "scale",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_scale);

      // fromScaledImage
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Four script parameters. The handler adds a fifth call argument of its own between
          // textureId and scale.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "cmName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "textureId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "scale",
          ElementType = "float",
          ElementDocumentation = ""
        }
      };
      // Binds fromScaledImage. The script cannot supply the rectangle argument that
      // Hnd_fromScaledImage passes.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "fromScaledImage",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_fromScaledImage);


      // queueTween
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Full queueTween shape with 16 parameters. Indices 0 to 9 match the shorter entry
          // below. Indices 10 to 12 are the ints red, green and blue, and 13 to 15 are the floats
          // hue, saturation and value.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "queueName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "timeUnits",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "xShift",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "yShift",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "xScale",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "yScale",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "rotation",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "transparency",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "linkedAciton",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "red",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "green",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "blue",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "hue",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "saturation",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "value",
          ElementType = "float",
          ElementDocumentation = ""
        },
      };
      // Registers the 16-parameter queueTween. The 10-parameter entry below uses the same handler,
      // which tells them apart only by parameters.Count.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "queueTween",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_queueTween);
      // queueTween Alt 01
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Short queueTween shape: the first ten parameters of the full entry, in the same order,
          // ending with linkedAciton at index 9.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "queueName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "timeUnits",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "xShift",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "yShift",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "xScale",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "yScale",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "rotation",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "transparency",
          ElementType = "float",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "linkedAciton",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Second queueTween registration, bound to Hnd_queueTween just like the first, so the count
      // check inside the handler decides which Modules.Sprites.QueueTween call is made.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "queueTween",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_queueTween);

      // clearAllQueueTweens
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // clearAllQueueTweens takes only a sprite id.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Binds clearAllQueueTweens to Hnd_clearAllQueueTweens.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "clearAllQueueTweens",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_clearAllQueueTweens);
      // clearAllQueueTweenEffects
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Same single spriteId shape as clearAllQueueTweens, but it leads to a different
          // Modules.Sprites call.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Binds clearAllQueueTweenEffects to Hnd_clearAllQueueTweenEffects.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "clearAllQueueTweenEffects",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_clearAllQueueTweenEffects);

      // clearQueueTweens
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // queueKey narrows the clear to one named queue of the sprite, unlike the clearAll
          // entries above.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "queueKey",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Binds clearQueueTweens to Hnd_clearQueueTweens.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "clearQueueTweens",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_clearQueueTweens);
      // clearQueueTweenEffects
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Same two-string shape as clearQueueTweens.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "queueKey",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Binds clearQueueTweenEffects. Its handler calls Modules.Sprites.ClearQueueEffects.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "clearQueueTweenEffects",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_clearQueueTweenEffects);



      // fromStretchedImage
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Shortest fromStretchedImage form: three strings plus width and height as ints.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "cmName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "textureId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "width",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "height",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // First of three fromStretchedImage registrations, with 5, 7 and 8 parameters. Each one has
      // its own handler.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "fromStretchedImage",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_fromStretchedImage);

      // setTransparency
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // transparency is a float, read with CastToFloat by Hnd_setTransparency.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "transparency",
          ElementType = "float",
          ElementDocumentation = ""
        }
      };
      // Binds setTransparency to Hnd_setTransparency.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "setTransparency",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_setTransparency);

      // setTint
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // tint is declared as a string and reaches Modules.Sprites.SetTint as a string.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "tint",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };
      // Binds setTint to Hnd_setTint.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "setTint",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_setTint);

      // fromStretchedImage Alt01
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Extends the five-parameter form with left at index 5 and top at index 6. These are
          // forwarded in that order, unlike createSlideShowSprite, which declares top before left.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "cmName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "textureId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "width",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "height",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "left",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "top",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // Second fromStretchedImage entry, bound to Hnd_fromStretchedImage_Alt01.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "fromStretchedImage",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_fromStretchedImage_Alt01);

      // fromStretchedImage Alt02
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // Seven-parameter form plus the bool visible at index 7.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "cmName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "textureId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "width",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "height",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "left",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "top",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "visible",
          ElementType = "bool",
          ElementDocumentation = ""
        }
      };
      // Third fromStretchedImage entry, bound to Hnd_fromStretchedImage_Alt02.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "fromStretchedImage",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_fromStretchedImage_Alt02);

      // zIndex
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // The int parameter of zIndex is declared with the name top. Hnd_zIndex passes it as the
          // second argument to SetZIndex.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "top",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // Binds zIndex to Hnd_zIndex.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "zIndex",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_zIndex);

      // markAsPersistent
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // persistent is a bool. Hnd_markAsPersistent passes it to
          // Modules.Sprites.MakePersistent.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "persistent",
          ElementType = "bool",
          ElementDocumentation = ""
        }
      };
      // Binds markAsPersistent to Hnd_markAsPersistent.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "markAsPersistent",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_markAsPersistent);

      // rotationOrigin
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // x at index 1 and y at index 2, both ints, forwarded in that order.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "x",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "y",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // Binds rotationOrigin to Hnd_rotationOrigin, which calls SetRotationOrigin.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "rotationOrigin",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_rotationOrigin);

      // offset
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // left at index 1 and top at index 2, forwarded in that order to SetOffset.
          ElementName = "spriteId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "left",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "top",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };
      // Binds offset to Hnd_offset.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "offset",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_offset);

      // remove
      parameters = new List<DocumentedParameter>() {
        new DocumentedParameter
        {
          // ElementType is set before ElementName here. The order inside an object initializer has
          // no effect on the parameter that is produced.
          ElementType = "string",
          ElementName = "spriteId",
          ElementDocumentation = ""
        }
      };
      // Binds remove to Hnd_remove with a single sprite id.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "remove",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_remove);

      // removeAll
      parameters = new List<DocumentedParameter>() { };
      // Registers removeAll with an empty parameter array, so its handler reads no arguments.
      BrileDexManager.Solver.Instance.RegisterSolver("modules.sprites",
        new Documented()
        {
          ElementName = "removeAll",
          ElementDocumentation = ""
        },
        parameters.ToArray(),
        Hnd_removeAll);

    }

    /// <summary>
    /// Every Hnd_ method has this shape. None of them reads method, ct or threadId, so cancellation
    /// is not checked here. A list shorter than the indices read would make the List indexer throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static RalveTra.VariableValue Hnd_createSlideShowSprite(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Reads index 2 before index 1. For script arguments ("hero", 10, 20, 1.5, 3), declared as
      // top 10 and left 20, the call receives "hero", 20, 10, 1.5f, 3.
      GameScriptHandler.Modules.Sprites.CreateSlideShowSprite(
            parameters[0].CastToString(),
            parameters[2].CastToInt(),
            parameters[1].CastToInt(),
            parameters[3].CastToFloat(),
            parameters[4].CastToInt()
            );
      // Returning null gives the script no value back.
      return null;
    }

    /// <summary>
    /// Handler for addSpriteSheet.
    /// </summary>
    public static RalveTra.VariableValue Hnd_addSpriteSheet(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Passes all six values in declared order. Only the last two are converted to int.
      GameScriptHandler.Modules.Sprites.AddSpriteSheet(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString(),
            parameters[3].CastToString(),
            parameters[4].CastToInt(),
            parameters[5].CastToInt()
            );
      return null;
    }

    /// <summary>
    /// Handler for defineFrame. It is the only handler here that builds and returns a
    /// VariableValue.
    /// </summary>
    public static RalveTra.VariableValue Hnd_defineFrame(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // The int result of DefineFrame is kept so it can be handed back to the script.
      int frameId = Modules.Sprites.DefineFrame(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToInt(),
            parameters[3].CastToInt()
            );

      // The result is wrapped in a VariableValue whose type is described by ValueTypeDef("int"),
      // matching the int frameId type used elsewhere in these registrations.
      var retVal = new VariableValue(new ValueTypeDef("int"));
      retVal.SetValue(frameId);
      // Returns the wrapped frame id instead of null.
      return retVal;
    }

    /// <summary>
    /// Handler for the addSlide entry whose third parameter is an int.
    /// </summary>
    public static RalveTra.VariableValue Hnd_addSlide(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Calls AddSlide with an int third argument. The string-form handler below calls AddSlide
      // with a string in the same position.
      Modules.Sprites.AddSlide(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToInt()
            );
      return null;
    }

    /// <summary>
    /// Handler for the addSlide entry whose third parameter is the string frameIds.
    /// </summary>
    public static RalveTra.VariableValue Hnd_addSlide_Alt01(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // The frameIds string is passed as a single string. Any splitting into several frames
      // happens inside Modules.Sprites.AddSlide.
      Modules.Sprites.AddSlide(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString()
            );
      return null;
    }

    /// <summary>
    /// Handler for addSlideByPos. It takes the same three strings as the string form of addSlide.
    /// </summary>
    public static RalveTra.VariableValue Hnd_addSlideByPos(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Calls AddSlideByPos rather than AddSlide, so the two script functions share a parameter
      // shape but reach different operations.
      Modules.Sprites.AddSlideByPos(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString()
            );
      return null;
    }

    /// <summary>
    /// Handler for playSlideShow.
    /// </summary>
    public static RalveTra.VariableValue Hnd_playSlideShow(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Converts indices 3 to 5 with CastToInt and index 6 with CastToBool, matching the declared
      // types in order.
      Modules.Sprites.PlaySlideShow(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString(),
            parameters[3].CastToInt(),
            parameters[4].CastToInt(),
            parameters[5].CastToInt(),
            parameters[6].CastToBool()
            );
      return null;
    }

    /// <summary>
    /// Handler for pauseSlideShow.
    /// </summary>
    public static RalveTra.VariableValue Hnd_pauseSlideShow(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.PauseSlideShow(
            parameters[0].CastToString(),
            parameters[1].CastToBool()
            );
      return null;
    }

    /// <summary>
    /// Handler for the visible entry.
    /// </summary>
    public static RalveTra.VariableValue Hnd_visible(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // The script function is named visible, but the call made is SetVisible.
      Modules.Sprites.SetVisible(
            parameters[0].CastToString(),
            parameters[1].CastToBool()
            );
      return null;
    }

    /// <summary>
    /// Handler for layer. Both arguments stay strings.
    /// </summary>
    public static RalveTra.VariableValue Hnd_layer(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.Layer(
            parameters[0].CastToString(),
            parameters[1].CastToString()
            );
      return null;
    }

    /// <summary>
    /// Handler for scale.
    /// </summary>
    public static RalveTra.VariableValue Hnd_scale(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // scaleW and scaleH are read as separate floats at indices 1 and 2.
      Modules.Sprites.Scale(
            parameters[0].CastToString(),
            parameters[1].CastToFloat(),
            parameters[2].CastToFloat()
            );
      return null;
    }

    /// <summary>
    /// Handler for fromScaledImage.
    /// </summary>
    public static RalveTra.VariableValue Hnd_fromScaledImage(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Rectangle.Empty fills the fourth call argument, and the script's scale value, at index 3,
      // becomes the fifth.
      Modules.Sprites.FromScaledImage(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString(),
            GuiCommons.Types.Rectangle.Empty,
            parameters[3].CastToFloat()
            );
      return null;
    }

    /// <summary>
    /// Shared handler for both queueTween registrations, the 10-parameter and the 16-parameter
    /// form.
    /// </summary>
    public static RalveTra.VariableValue Hnd_queueTween(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Only a count of exactly 16 reaches the full call. Any other count, including the 10 of the
      // short entry, takes this branch and reads indices 0 to 9.
      if (parameters.Count != 16)
      {
        // Ten-argument QueueTween call, made when the colour and HSV values are absent.
        Modules.Sprites.QueueTween(
            parameters[0].CastToString(), // spriteId
            parameters[1].CastToString(), // queueName
            parameters[2].CastToInt(), // timeUnits
            parameters[3].CastToInt(), // xshift
            parameters[4].CastToInt(), // yshift
            parameters[5].CastToFloat(), // xscale
            parameters[6].CastToFloat(), // yscale
            parameters[7].CastToInt(), // rotation
            parameters[8].CastToFloat(), // transparency
            parameters[9].CastToString() // linked action
            );
      }
      else
      {
        // Sixteen-argument call. It repeats the first ten values and adds red, green and blue as
        // ints and hue, saturation and value as floats.
        Modules.Sprites.QueueTween(
            parameters[0].CastToString(), // spriteId
            parameters[1].CastToString(), // queueName
            parameters[2].CastToInt(), // timeUnits
            parameters[3].CastToInt(), // xshift
            parameters[4].CastToInt(), // yshift
            parameters[5].CastToFloat(), // xscale
            parameters[6].CastToFloat(), // yscale
            parameters[7].CastToInt(), // rotation
            parameters[8].CastToFloat(), // transparency
            parameters[9].CastToString(), // linked action
            parameters[10].CastToInt(), // red
            parameters[11].CastToInt(), // green
            parameters[12].CastToInt(), // blue
            parameters[13].CastToFloat(), // hue
            parameters[14].CastToFloat(), // saturation
            parameters[15].CastToFloat() // value
            );
      }
      
      // Both branches return null, so queueTween gives the script no value.
      return null;
    }

    /// <summary>
    /// Handler for clearAllQueueTweens.
    /// </summary>
    public static RalveTra.VariableValue Hnd_clearAllQueueTweens(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.ClearAllQueueTweens(
        parameters[0].CastToString() // spriteId
        );
      return null;
    }
    
    /// <summary>
    /// Handler for clearAllQueueTweenEffects.
    /// </summary>
    public static RalveTra.VariableValue Hnd_clearAllQueueTweenEffects(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.ClearAllQueueTweenEffects(
        parameters[0].CastToString() // spriteId
        );
      return null;
    }

    /// <summary>
    /// Handler for clearQueueTweens.
    /// </summary>
    public static RalveTra.VariableValue Hnd_clearQueueTweens(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.ClearQueueTweens(
        parameters[0].CastToString(), // spriteId
        parameters[1].CastToString() // queueKey
        );
      return null;
    }

    /// <summary>
    /// Handler for clearQueueTweenEffects.
    /// </summary>
    public static RalveTra.VariableValue Hnd_clearQueueTweenEffects(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // The script name clearQueueTweenEffects leads to Modules.Sprites.ClearQueueEffects.
      Modules.Sprites.ClearQueueEffects(
        parameters[0].CastToString(), // spriteId
        parameters[1].CastToString() // queueKey
        );
      return null;
    }

    /// <summary>
    /// Handler for the five-parameter fromStretchedImage entry.
    /// </summary>
    public static RalveTra.VariableValue Hnd_fromStretchedImage(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Five-argument FromStretchedImage call. The other two fromStretchedImage handlers call
      // longer forms of the same method.
      Modules.Sprites.FromStretchedImage(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString(),
            parameters[3].CastToInt(),
            parameters[4].CastToInt()
            );
      return null;
    }

    /// <summary>
    /// Handler for setTransparency.
    /// </summary>
    public static RalveTra.VariableValue Hnd_setTransparency(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.SetTransparency(
        parameters[0].CastToString(),
        parameters[1].CastToFloat()
        );
      return null;
    }

    /// <summary>
    /// Handler for setTint.
    /// </summary>
    public static RalveTra.VariableValue Hnd_setTint(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // The tint is read into a local as a string. Any parsing into a colour is left to SetTint.
      var tint = parameters[1].CastToString();
      Modules.Sprites.SetTint(
        parameters[0].CastToString(),
        tint
        );
      return null;
    }

    /// <summary>
    /// Handler for the seven-parameter fromStretchedImage entry.
    /// </summary>
    public static RalveTra.VariableValue Hnd_fromStretchedImage_Alt01(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Passes left (index 5) and then top (index 6) after width and height, in declared order.
      Modules.Sprites.FromStretchedImage(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString(),
            parameters[3].CastToInt(),
            parameters[4].CastToInt(),
            parameters[5].CastToInt(),
            parameters[6].CastToInt()
            );
      return null;
    }

    /// <summary>
    /// Handler for the eight-parameter fromStretchedImage entry.
    /// </summary>
    public static RalveTra.VariableValue Hnd_fromStretchedImage_Alt02(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Same as the seven-argument form, with the visible bool at index 7 appended.
      Modules.Sprites.FromStretchedImage(
            parameters[0].CastToString(),
            parameters[1].CastToString(),
            parameters[2].CastToString(),
            parameters[3].CastToInt(),
            parameters[4].CastToInt(),
            parameters[5].CastToInt(),
            parameters[6].CastToInt(),
            parameters[7].CastToBool()
            );
      return null;
    }

    /// <summary>
    /// Handler for zIndex.
    /// </summary>
    public static RalveTra.VariableValue Hnd_zIndex(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // The int declared as top at index 1 becomes the second argument to SetZIndex.
      Modules.Sprites.SetZIndex(
            parameters[0].CastToString(),
            parameters[1].CastToInt()
            );
      return null;
    }

    /// <summary>
    /// Handler for markAsPersistent.
    /// </summary>
    public static RalveTra.VariableValue Hnd_markAsPersistent(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // The script name markAsPersistent leads to MakePersistent, with the bool passed unchanged.
      Modules.Sprites.MakePersistent(
            parameters[0].CastToString(),
            parameters[1].CastToBool()
            );
      return null;
    }

    /// <summary>
    /// Handler for rotationOrigin.
    /// </summary>
    public static RalveTra.VariableValue Hnd_rotationOrigin(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.SetRotationOrigin(
            parameters[0].CastToString(),
            parameters[1].CastToInt(),
            parameters[2].CastToInt()
            );
      return null;
    }

    /// <summary>
    /// Handler for offset.
    /// </summary>
    public static RalveTra.VariableValue Hnd_offset(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.SetOffset(
            parameters[0].CastToString(),
            parameters[1].CastToInt(),
            parameters[2].CastToInt()
            );
      return null;
    }

    /// <summary>
    /// Handler for remove.
    /// </summary>
    public static RalveTra.VariableValue Hnd_remove(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      Modules.Sprites.Remove(
        parameters[0].CastToString()
        );
      return null;
    }

    /// <summary>
    /// Handler for removeAll. It reads nothing from parameters, which is empty for this entry.
    /// </summary>
    public static RalveTra.VariableValue Hnd_removeAll(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // RemoveAll takes no sprite id, so the handler has nothing to convert.
      Modules.Sprites.RemoveAll();
      return null;
    }
  }
}
