 /*
  * Exposes sprite operations to the script engine under the module string "modules.oupssprites".
  * RegisterModules records each function name and its typed, ordered parameter list with
  * Solver.Instance, along with the Hnd_ delegate to call. Each handler gets the script arguments
  * as a positional List<VariableValue> and converts each one by index with CastToString,
  * CastToInt, CastToFloat or CastToBool. Every handler except newId and close then calls the
  * OupsSpritesManager reached through GameFacade.Facades.Managers, and those that create, remove
  * or restyle a sprite follow with RebuildZIndexed. Some names are registered more than once with
  * different parameter lists; only defineFrame and newId return a value.
  */
 using System;

using System.Collections.Generic;



using GameScriptHandler.BrileDexHandlers.Helpers;

using BrileDexManager;

using RalveTra;



namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons

{
    /// <summary>
    /// Holds no fields. RegisterModules builds the registrations, and each Hnd_ method is the
    /// delegate behind one or more of them. The index a handler reads must stay in step with the
    /// position of the matching DocumentedParameter, because nothing in between maps arguments by
    /// name.
    /// </summary>
    internal static class OupsSprite

    {

        //##################################################################

        public static void RegisterModules()

        {



            // Each registration builds a fresh list and hands RegisterSolver a copy made by
            // ToArray. The list variable is then reassigned for the next registration, so later
            // edits cannot reach an array that is already registered. For this first list,
            // Hnd_createSlideShowSprite reads id at 0, top at 1, left at 2, scale at 3 and zindex
            // at 4.
            List<DocumentedParameter> parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // Each ElementType string matches the Cast call the handler uses for that index.
                 // Changing a declared type here without changing the handler's Cast call would
                 // leave the documented type and the actual conversion out of step.
                 ElementName="id",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="top",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="left",ElementType="int",ElementDocumentation=""},

                  new DocumentedParameter{ 

                 ElementName="scale",ElementType="float",ElementDocumentation=""},

                   new DocumentedParameter{ 

                 ElementName="zindex",ElementType="int",ElementDocumentation=""}

            };

            // Every registration in this method passes the same module string.
            // Documented.ElementName gives the function name, and the final argument is the
            // handler that runs for it.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "createSlideShowSprite", ElementDocumentation = "" }, parameters.ToArray(), Hnd_createSlideShowSprite);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // Four strings followed by two ints, read by Hnd_addSpriteSheet at indexes 0 to 5
                 // in this order. No position or z-index is part of this call.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="spriteSheetId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="cmName",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="textureId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="textureRows",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="textureColumns",ElementType="int",ElementDocumentation=""}

            };

            // Hnd_addSpriteSheet does not call RebuildZIndexed. The handlers that do are those
            // that create or remove sprites, or change z-index, transparency, tint or rotation
            // origin.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "addSpriteSheet", ElementDocumentation = "" }, parameters.ToArray(), Hnd_addSpriteSheet);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // spriteNo and duration are both ints and are forwarded unchanged as the third
                 // and fourth arguments of DefineFrame.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="spriteSheetId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="spriteNo",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="duration",ElementType="int",ElementDocumentation=""}

            };

            // defineFrame is one of the two functions here whose handler returns a value to the
            // script. The value is the int produced by DefineFrame.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "defineFrame", ElementDocumentation = "" }, parameters.ToArray(), Hnd_defineFrame);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // frameId is declared as an int, the same type Hnd_defineFrame returns.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="spriteSheetId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="frameId",ElementType="int",ElementDocumentation=""}

            };

            // First of two addSlide registrations with the same ElementName. This one takes
            // frameId as an int and routes to Hnd_addSlide.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "addSlide", ElementDocumentation = "" }, parameters.ToArray(), Hnd_addSlide);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // Same leading pair as the first addSlide form. The third parameter is now the
                 // string frameIds, which is passed on without any parsing here.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="spriteSheetId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="frameIds",ElementType="string",ElementDocumentation=""}

            };

            // Second addSlide registration, routed to Hnd_addSlide_Alt01. The two forms differ
            // only in the declared type and name of their third parameter.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "addSlide", ElementDocumentation = "" }, parameters.ToArray(), Hnd_addSlide_Alt01);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // Seven parameters: three strings, three ints and a trailing bool.
                 // Hnd_playSlideShow reads them at indexes 0 to 6 in this same order.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="spriteSheetId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="linkedAction",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="fullLoops",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="extraFrames",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="speed",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="hideWhenDone",ElementType="bool",ElementDocumentation=""}

            };

            // No RebuildZIndexed follows PlaySlideShow in its handler.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "playSlideShow", ElementDocumentation = "" }, parameters.ToArray(), Hnd_playSlideShow);





            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // Two parameters: the sprite id and a bool read with CastToBool.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="visible",ElementType="bool",ElementDocumentation=""}

            };

            // Routes to Hnd_visible, which only calls SetVisible and does not rebuild the z-index
            // ordering.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "visible", ElementDocumentation = "" }, parameters.ToArray(), Hnd_visible);





            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // layerName is a plain string passed straight to SetLayer. It is not looked up on
                 // the active screen, unlike the layer code used by show and close.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="layerName",ElementType="string",ElementDocumentation=""}

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "layer", ElementDocumentation = "" }, parameters.ToArray(), Hnd_layer);





            // scaleW and scaleH are two independent floats. The createSlideShowSprite and
            // fromScaledImage registrations take a single scale instead.
            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="scaleW",ElementType="float",ElementDocumentation=""},

                  new DocumentedParameter{ 

                 ElementName="scaleH",ElementType="float",ElementDocumentation=""}

            };

            // Hnd_scale calls SetScale alone, with no RebuildZIndexed after it.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "scale", ElementDocumentation = "" }, parameters.ToArray(), Hnd_scale);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // The script supplies four values, but Hnd_fromScaledImage passes five arguments
                 // to FromScaled, inserting Rectangle.Empty before scale.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="cmName",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="textureId",ElementType="string",ElementDocumentation=""},

                  new DocumentedParameter{ 

                 ElementName="scale",ElementType="float",ElementDocumentation=""}

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "fromScaledImage", ElementDocumentation = "" }, parameters.ToArray(), Hnd_fromScaledImage);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{ 

                 // This full form lists sixteen parameters. The first ten match the short form
                 // below, and red, green, blue, hue, saturation and value follow at indexes 10 to
                 // 15.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="queueName",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="units",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="xShift",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="yShift",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="xScale",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="yScale",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="rotation",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{ 

                 ElementName="transparency",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="linkedAction",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="red",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="green",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="blue",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="hue",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="saturation",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="value",ElementType="float",ElementDocumentation=""}

            };

            // Registered with Hnd_queueTween. The handler treats an argument count of exactly
            // sixteen as this form.
            Solver.Instance.RegisterSolver("modules.oupssprites",

                new Documented { ElementName = "queueTween", ElementDocumentation = "" }, parameters.ToArray(), Hnd_queueTween);

            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // The short form lists the same first ten parameters in the same order as the
                 // full form, ending with linkedAction at index 9.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="queueName",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="units",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="xShift",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="yShift",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="xScale",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="yScale",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="rotation",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="transparency",ElementType="float",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="linkedAction",ElementType="string",ElementDocumentation=""}

            };

            // Second queueTween registration, routed to the same Hnd_queueTween. Any count other
            // than sixteen takes the branch that passes 0 for all six colour values.
            Solver.Instance.RegisterSolver("modules.oupssprites",

            new Documented { ElementName = "queueTween", ElementDocumentation = "" }, parameters.ToArray(), Hnd_queueTween);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // Takes only the sprite id, so every queue of that sprite is addressed at once.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""}

            };

            // Hnd_clearAllQueueTweens forwards the id to ClearAllQueueTweens and rebuilds nothing.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "clearAllQueueTweens", ElementDocumentation = "" }, parameters.ToArray(), Hnd_clearAllQueueTweens);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 ElementName="spriteId",ElementType="string",ElementDocumentation=""}

            };

            // Parallel to clearAllQueueTweens, but routed to ClearAllQueueTweenEffects, a separate
            // manager method.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "clearAllQueueTweenEffects", ElementDocumentation = "" }, parameters.ToArray(), Hnd_clearAllQueueTweenEffects);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // queueKey selects a single queue, in contrast to the spriteId-only clearAll
                 // functions above.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="queueKey",ElementType="string",ElementDocumentation=""}

            };

            // The script name clearQueueTweens is served by the manager method EmptyQueue.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "clearQueueTweens", ElementDocumentation = "" }, parameters.ToArray(), Hnd_clearQueueTweens);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="queueKey",ElementType="string",ElementDocumentation=""}

            };

            // The script name clearQueueTweenEffects is served by the manager method
            // ClearQueueEffects, with the same spriteId and queueKey pair.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "clearQueueTweenEffects", ElementDocumentation = "" }, parameters.ToArray(), Hnd_clearQueueTweenEffects);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // Five-parameter form: sprite id, two strings identifying the image, and an int
                 // width and height.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="cmName",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="textureId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="width",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="height",ElementType="int",ElementDocumentation=""}

            };

            // First of three fromStretchedImage registrations. Their parameter lists have five,
            // seven and eight entries, and each routes to its own handler.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "fromStretchedImage", ElementDocumentation = "" }, parameters.ToArray(), Hnd_fromStretchedImage);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // Adds left at index 5 and top at index 6. The handler applies them through
                 // SetOffset after creating the sprite.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="cmName",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="textureId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="width",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="height",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="left",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="top",ElementType="int",ElementDocumentation=""}

            };

            // Seven-parameter form, routed to Hnd_fromStretchedImage_Alt01.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "fromStretchedImage", ElementDocumentation = "" }, parameters.ToArray(), Hnd_fromStretchedImage_Alt01);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // Adds visible at index 7. It is the only form whose last FromStretched argument
                 // comes from the script rather than being fixed to true.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="cmName",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="textureId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="width",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="height",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="left",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="top",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="visible",ElementType="bool",ElementDocumentation=""}

            };

            // Eight-parameter form, routed to Hnd_fromStretchedImage_Alt02.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "fromStretchedImage", ElementDocumentation = "" }, parameters.ToArray(), Hnd_fromStretchedImage_Alt02);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // transparency is a float and is passed through without a range check in its
                 // handler.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="transparency",ElementType="float",ElementDocumentation=""}

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "setTransparency", ElementDocumentation = "" }, parameters.ToArray(), Hnd_setTransparency);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // tint is a string here and becomes a GuiCommons Color only inside Hnd_setTint.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="tint",ElementType="string",ElementDocumentation=""}

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "setTint", ElementDocumentation = "" }, parameters.ToArray(), Hnd_setTint);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // index is the int handed to SetZIndex. RebuildZIndexed runs right after it.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="index",ElementType="int",ElementDocumentation=""}

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "zIndex", ElementDocumentation = "" }, parameters.ToArray(), Hnd_zIndex);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // x and y are ints forwarded to SetRotationOrigin in that order.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="x",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="y",ElementType="int",ElementDocumentation=""}

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "rotationOrigin", ElementDocumentation = "" }, parameters.ToArray(), Hnd_rotationOrigin);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // left and top are passed to SetOffset in this order, which is the same order the
                 // stretched-image forms use at indexes 5 and 6.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="left",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="top",ElementType="int",ElementDocumentation=""}

            };

            // Routes to Hnd_offset, which calls SetOffset without RebuildZIndexed. Offsets applied
            // by the stretched-image forms are followed by a rebuild.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "offset", ElementDocumentation = "" }, parameters.ToArray(), Hnd_offset);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // Removes one sprite by id. A rebuild follows in the handler.
                 ElementName="spriteId",ElementType="string",ElementDocumentation=""}

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "remove", ElementDocumentation = "" }, parameters.ToArray(), Hnd_remove);



            // Empty list, so ToArray yields a zero-length array and removeAll is registered with
            // no parameters.
            parameters = new List<DocumentedParameter>()

            {

            };

            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "removeAll", ElementDocumentation = "" }, parameters.ToArray(), Hnd_removeAll);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // Script order is linkedAction, windowWidth, windowHeight, layer. Hnd_show reads
                 // layer from the last index but passes it first to CreateView.
                 ElementName="linkedAction",ElementType="string",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="windowWidth",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="windowHeight",ElementType="int",ElementDocumentation=""},

                 new DocumentedParameter{

                 ElementName="layer",ElementType="string",ElementDocumentation=""}

            };

            // show builds a view on a layer of the active screen. It reaches the sprites manager
            // only through CreateView.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "show", ElementDocumentation = "" }, parameters.ToArray(), Hnd_show);



            parameters = new List<DocumentedParameter>()

            {

                 new DocumentedParameter{

                 // layer is a code looked up on the active screen's layers at call time, as in
                 // show.
                 ElementName="layer",ElementType="string",ElementDocumentation=""}

            };

            // Hnd_close calls CloseOupsWindow directly on the layer found by this code. It makes
            // no OupsSpritesManager call and does not rebuild the z-index ordering.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "close", ElementDocumentation = "" }, parameters.ToArray(), Hnd_close);



            // newId takes no parameters.
            parameters = new List<DocumentedParameter>()

            {

            };

            // Routes to Hnd_newId, one of the two handlers that return a value.
            Solver.Instance.RegisterSolver("modules.oupssprites",

               new Documented { ElementName = "newId", ElementDocumentation = "" }, parameters.ToArray(), Hnd_newId);

        }

        //############################################################################################

        public static VariableValue Hnd_createSlideShowSprite(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Arguments go through in registration order: id, top from index 1, left from index 2,
            // scale, zindex. Here top precedes left, whereas the stretched-image forms take left
            // before top.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .CreateSlideShowSprite(
                parameters[0].CastToString()
                ,parameters[1].CastToInt()
                ,parameters[2].CastToInt()
                ,(float)parameters[3].CastToFloat()
                ,(int)parameters[4].CastToInt());

            // Called after the sprite is created, as in every handler that adds or removes sprites
            // or changes z-index, transparency, tint or rotation origin. The handlers for scale,
            // offset, visibility, layer, slides and tweens skip it.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();


            // Returns null, as every handler here does except Hnd_defineFrame and Hnd_newId.
            return  null;

        }

        //############################################################################################

        public static VariableValue Hnd_addSpriteSheet(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Passed positionally: spriteId, spriteSheetId, cmName and textureId as strings, then
            // textureRows and textureColumns as ints. Nothing here checks that the sprite id
            // already exists.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .AddSpriteSheet(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToString()
                ,parameters[3].CastToString()
                ,parameters[4].CastToInt()
                ,(int)parameters[5].CastToInt()
                );


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_defineFrame(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // DefineFrame's int result is kept for the return value. For example, if DefineFrame
            // returns 3, the script receives an int VariableValue holding 3, the same type
            // addSlide's frameId declares.
            int frame = global::GameFacade.Facades.Managers.OupsSpritesManager
                .DefineFrame(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToInt()
                ,parameters[3].CastToInt()
                );


            // The script-side type is declared by name as "int" through ValueTypeDef before the
            // value is set.
            var result = new VariableValue(new RalveTra.ValueTypeDef("int"));
            result.SetValue(frame);

            return result;

        }

        //####################################################################################

        public static VariableValue Hnd_addSlide(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The third argument is read as an int, so overload resolution selects the AddSlide
            // overload that takes an int.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .AddSlide(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToInt());


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_addSlide_Alt01(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The call has the same shape as Hnd_addSlide, but the third argument is read as a
            // string, so the AddSlide overload taking a string is chosen. Whatever format frameIds
            // has is handled by that overload.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .AddSlide(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToString());


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_playSlideShow(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Arguments keep registration order: two ids, linkedAction, then fullLoops,
            // extraFrames and speed as ints at indexes 3 to 5, and hideWhenDone at 6.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .PlaySlideShow(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToString()
                ,parameters[3].CastToInt()
                ,parameters[4].CastToInt()
                ,parameters[5].CastToInt()
                ,parameters[6].CastToBool());


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_visible(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Forwards the bool exactly as CastToBool produced it.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetVisible(
                parameters[0].CastToString()
                 ,parameters[1].CastToBool());


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_layer(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The sprite id comes first and the layer name second, both as strings.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetLayer( 
                      parameters[0].CastToString()
                 , parameters[1].CastToString());

            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_scale(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Width and height factors are passed separately. For example, scaleW 2 and scaleH 0.5
            // reach SetScale as 2 and 0.5 with no coupling between them.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetScale( parameters[0].CastToString()
                 , parameters[1].CastToFloat()
                 , parameters[2].CastToFloat());

            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_fromScaledImage(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Rectangle.Empty fills FromScaled's fourth argument, and scripts cannot supply it
            // through this function. As a result, the script's scale at index 3 lands in
            // FromScaled's fifth position.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .FromScaled(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToString()
                , global::GuiCommons.Types.Rectangle.Empty
                ,parameters[3].CastToFloat());

            // Runs after FromScaled, as after every creating handler.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();

            return null;

        }

        //##########################################################################################

        public static VariableValue Hnd_queueTween(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Only an argument count of exactly sixteen takes the full path. Any other count reads
            // indexes 0 to 9 and ignores anything beyond them. A call with fewer than ten
            // arguments makes the List indexer throw ArgumentOutOfRangeException.
            if (parameters.Count != 16)

            {

                // xShift, yShift and rotation are read as ints and widened to float, while xScale,
                // yScale and transparency are read as floats. For example, xShift 10 and rotation
                // 90 reach QueueTween as 10f and 90f. red, green, blue, hue, saturation and value
                // are all passed as 0.
                global::GameFacade.Facades.Managers.OupsSpritesManager
                .QueueTween(

                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToInt()
                ,(float)parameters[3].CastToInt()
                ,(float)parameters[4].CastToInt()
                ,parameters[5].CastToFloat()
                ,parameters[6].CastToFloat()
                ,(float)parameters[7].CastToInt()
                ,(float)parameters[8].CastToFloat()
                ,parameters[9].CastToString()
                ,0
                ,0
                ,0
                ,0
                ,0
                ,0
                );
            }
            else
            {
                // The first ten values are converted exactly as in the short path. red, green and
                // blue then come from indexes 10 to 12 as ints, and hue, saturation and value from
                // 13 to 15 as floats.
                GameFacade.Facades.Managers.OupsSpritesManager
                .QueueTween(

                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToInt()
                ,(float)parameters[3].CastToInt()
                ,(float)parameters[4].CastToInt()
                ,parameters[5].CastToFloat()
                ,parameters[6].CastToFloat()
                ,(float)parameters[7].CastToInt()
                ,(float)parameters[8].CastToFloat()
                ,parameters[9].CastToString()
                ,parameters[10].CastToInt()
                ,parameters[11].CastToInt()
                ,parameters[12].CastToInt()
                ,parameters[13].CastToFloat()
                ,parameters[14].CastToFloat()
                ,parameters[15].CastToFloat()
                );
            }

            return null;

        }

        //####################################################################################



        public static VariableValue Hnd_clearAllQueueTweens(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {





            // Only the sprite id is passed. No rebuild follows.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .ClearAllQueueTweens(

                parameters[0].CastToString()
                );

            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_clearAllQueueTweenEffects(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {


            // Same shape as the previous handler but calls ClearAllQueueTweenEffects, a separate
            // manager method.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .ClearAllQueueTweenEffects(

                parameters[0].CastToString()
                );

            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_clearQueueTweens(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // queueKey at index 1 is passed as given to EmptyQueue alongside the sprite id.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .EmptyQueue(

                parameters[0].CastToString()
                , parameters[1].CastToString()
                );

            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_clearQueueTweenEffects(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Uses the same spriteId and queueKey pair as Hnd_clearQueueTweens, but calls
            // ClearQueueEffects.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .ClearQueueEffects(

                parameters[0].CastToString()
                , parameters[1].CastToString()
                );

            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_fromStretchedImage(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The five-argument form always passes true as FromStretched's last argument.
            // Hnd_fromStretchedImage_Alt02 passes the script's visible flag in that position
            // instead.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .FromStretched(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToString()
                ,parameters[3].CastToInt()
                ,parameters[4].CastToInt()
                 , true
                 );

            // Rebuilds after creation, as the other stretched-image forms do.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_fromStretchedImage_Alt01(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Creates the sprite exactly as the five-argument form does, including the fixed true.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .FromStretched(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToString()
                ,parameters[3].CastToInt()
                ,parameters[4].CastToInt()
                 , true

                 );

            // left from index 5 and top from index 6 are applied to the same spriteId after
            // FromStretched. For example, left 40 and top 25 become SetOffset(id, 40, 25).
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetOffset(parameters[0].CastToString(), parameters[5].CastToInt(), parameters[6].CastToInt());

            // RebuildZIndexed comes last, after both the creation and the offset.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_fromStretchedImage_Alt02(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The visible flag sits at index 7, after left and top, but is passed in
            // FromStretched's sixth position.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .FromStretched(
                parameters[0].CastToString()
                 ,parameters[1].CastToString()
                ,parameters[2].CastToString()
                ,parameters[3].CastToInt()
                ,parameters[4].CastToInt()
                 , parameters[7].CastToBool()               
                 );

            // The offset step is the same as in Hnd_fromStretchedImage_Alt01, using indexes 5 and
            // 6.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetOffset(parameters[0].CastToString(), parameters[5].CastToInt(), parameters[6].CastToInt());

            // The rebuild again follows both the creation and the offset.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();


            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_setTransparency(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The float is passed straight through. Any clamping or validation is left to
            // SetTransparency.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetTransparency(parameters[0].CastToString(), parameters[1].CastToFloat());

            // Transparency changes are followed by a rebuild, unlike scale or visibility changes.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();
            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_setTint(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Enums.Parse_Color converts the script's tint string into a GuiCommons Color before
            // the manager call. Which strings it accepts is decided by Parse_Color.
            global::GuiCommons.Types.Color color = Enums.Parse_Color(parameters[1].CastToString());
            // The sprite id and the parsed colour are passed together. The string itself never
            // reaches the manager.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetTint(parameters[0].CastToString(), 
                    color
                    );

            // Tint changes are followed by a rebuild.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();
            return null;

        }

        //####################################################################################

        public static VariableValue Hnd_zIndex(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The int index from the script is passed unchanged. It is not limited to any range
            // here.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetZIndex(parameters[0].CastToString(), parameters[1].CastToInt());

            // RebuildZIndexed runs after every z-index change made through this function.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();

            return null;

        }

        //##########################################################################################

        public static VariableValue Hnd_rotationOrigin(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // x and y are read as ints and passed in that order.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetRotationOrigin(parameters[0].CastToString()
                                 , parameters[1].CastToInt()
                                 , parameters[2].CastToInt());


            // Rotation-origin changes are followed by a rebuild.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();

            return null;

        }

        //##########################################################################################

        public static VariableValue Hnd_offset(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Unlike the stretched-image forms, which call SetOffset and then rebuild, this
            // handler calls SetOffset alone.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .SetOffset(parameters[0].CastToString()
                                 , parameters[1].CastToInt()
                                 , parameters[2].CastToInt());

            return null;

        }

        //##########################################################################################

        public static VariableValue Hnd_remove(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Removes by sprite id. The rebuild follows.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .Remove(parameters[0].CastToString()
                    );



            // Rebuilds after removal, as after creation.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();

            return null;

        }

        //##########################################################################################

        public static VariableValue Hnd_removeAll(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // RemoveAll takes no arguments, matching the empty parameter list registered for
            // removeAll.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RemoveAll();


            // The rebuild runs even after everything has been removed.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .RebuildZIndexed();

            return null;

        }

        //##########################################################################################

        public static VariableValue Hnd_show(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // The layer code is read from index 3, the last script parameter, and is resolved on
            // ScreenFlowManager.ActiveScreen at call time. The explicit cast to IOupsDialogLayer
            // throws InvalidCastException if the returned layer does not implement it. CreateView
            // then receives linkedAction, windowWidth and windowHeight from indexes 0 to 2.
            global::GameFacade.Facades.Managers.OupsSpritesManager
                .CreateView((GuiCommons.Types.LayerTypes.IOupsDialogLayer)GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen
                                .GetLayerByCode(parameters[3].CastToString()),
                                 parameters[0].CastToString(), parameters[1].CastToInt(), parameters[2].CastToInt());

            // Returns null. The created view is not handed back to the script.
            return null;

        }

        //##########################################################################################

        public static VariableValue Hnd_close(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            (
                          (GuiCommons.Types.LayerTypes.IOupsDialogLayer)GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen
                          .GetLayerByCode(parameters[0].CastToString())
                          ).CloseOupsWindow();

            // Returns null after the close. As in show, a layer that does not implement
            // IOupsDialogLayer makes the cast throw before CloseOupsWindow can run.
            return null;

        }

        //##################################################################

        public static VariableValue Hnd_newId(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)

        {

            // Guid.NewGuid().ToString() gives the 36-character hyphenated form, 32 hex digits
            // grouped 8-4-4-4-12, and a new value on each call.
            string id = System.Guid.NewGuid().ToString();

            // Declared with the "string" type, the same type the id and spriteId parameters
            // declare, so it can be passed back into those.
            var result = new VariableValue(new RalveTra.ValueTypeDef("string"));
            result.SetValue(id);

            // The id is only generated and returned. Nothing here records it or creates a sprite
            // with it.
            return result;

        }

    }

}

//##########################################################################################
